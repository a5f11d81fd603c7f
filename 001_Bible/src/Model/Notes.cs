/*
 * SQLite.Net mapping of a note with a title, text and a date held as a string.
 */
using SQLite.Net.Attributes;

namespace Bible.Model
{
    [Table("Notes")]
    public class Notes
    {
        /// <summary>
        /// SQLite generates the key on insert, and DeleteNotes finds the row by this key.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Unique]
        [Column("Id")]
        public int Id { get; set; }
        [MaxLength(250), Column("Date")]
        public string Date { get; set; }
        [MaxLength(250), Column("Title")]
        public string Title { get; set; }
        [MaxLength(250), Column("NotesText")]
        public string NotesText { get; set; }
    }
}
