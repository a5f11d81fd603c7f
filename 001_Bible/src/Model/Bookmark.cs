/*
 * Maps a saved bookmark to the SQLite table Bookmark, with an auto-increment Id and the verse's
 * number, book, chapter and text, each stored as a string of at most 250 characters.
 */
using SQLite.Net.Attributes;
namespace Bible.Model
{ 
        [Table("Bookmark")]
        public class Bookmark
        {
            [PrimaryKey, AutoIncrement,Unique]
            [Column("Id")]
            public int Id { get; set; }

            [Column("VerseNumber"), MaxLength(250)]
            public string VerseNumber { get; set; }

            [Column("BookName"), MaxLength(250)]
            public string BookName { get; set; }

            [Column("Chapter"), MaxLength(250)]
            public string Chapter { get; set; }

            [Column("Verse"), MaxLength(250)]
            public string Verse { get; set; }
    }
}
