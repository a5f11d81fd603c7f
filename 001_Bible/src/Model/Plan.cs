/*
 * SQLite.Net mapping of a plan: title, text, start and end dates, and a completion flag.
 */
using SQLite.Net.Attributes;
using System;

namespace Bible.Model
{
    [Table("Plan")]
    public class Plan
    {
        [PrimaryKey, AutoIncrement, Unique, MaxLength(250), Column("Id")]
        public int Id { get; set; }

        [MaxLength(250), Column("Title")]
        public string Title { get; set; }

        /// <summary>
        /// Property Notes maps to column Verse, and EndState maps to DueDate, so raw SQL must use
        /// the column names.
        /// </summary>
        [MaxLength(250), Column("Verse")]
        public string Notes { get; set; }

        [MaxLength(250), Column("StartDate")]
        public DateTime StartDate { get; set; }

        [MaxLength(250), Column("DueDate")]
        public DateTime EndState { get; set; }

        [MaxLength(250), Column("IsComplete")]
        public bool IsComplete { get; set; }
    }
}
