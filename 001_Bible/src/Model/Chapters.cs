/*
 * Holds a chapter's number, Id and verses; Desc reads "Chapter" until a different verse list is
 * assigned and then shows the count, such as "31 Verse(s)".
 */
using System.Collections.Generic;

namespace Bible.Model
{
    public class Chapters
    {

        private List<Verse> _verses;

        public int ChapterNumber { get; set; }
        public List<Verse> Verses {
            get { return _verses; }
            set {
                if (value != _verses)
                {
                    _verses = value;
                    Desc = Verses.Count + " Verse(s)";
                }
            }
        }
        public string Id { get; set; }
        public string Desc { get; set; } = "Chapter";
    }
}
