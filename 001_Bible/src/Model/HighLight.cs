/*
 * SQLite.Net row mapping for a highlighted verse, identified by book name, chapter number and
 * verse number.
 */
using SQLite.Net.Attributes;

namespace Bible.Model
{

    [Table("HighLight")]
    public class HighLight
    {
        [PrimaryKey]
        [AutoIncrement]
        [Unique]
        [Column("Id")]
        public int Id { get; set; }
        [MaxLength(250), Column("BookName")]
        public string BookName { get; set; }
        /// <summary>
        /// The column names differ from the property names (ChapterNumber, VerseNumber), so raw SQL
        /// must use the column names.
        /// </summary>
        [MaxLength(250), Column("ChapterNumber")]
        public int Chapter { get; set; }
        [MaxLength(250), Column("VerseNumber")]
        public int verseNumber { get; set; }

    }
}
