/*
 * SQLite.Net-mapped record for a marked verse: book name, chapter, verse number and a Versions
 * string.
 */
using SQLite.Net.Attributes;

namespace Bible.Model
{
    [Table("Mark")]
    public class Mark
    {
        public int Id { get; set; }
        public string BookName { get; set; }
        public int ChapterNumber { get; set; }
        public int VerseNumber { get; set; }
        public string Versions { get; set; }
    }
}
