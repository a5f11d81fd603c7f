/*
 * Holds one book's version, name and chapters, and keeps Desc as a chapter-count label that is
 * rebuilt whenever a different chapter collection is assigned.
 */
using Bible.Model;
using System.Collections.ObjectModel;

namespace Bible.Model
{
    public class Book 
    {
        public string Version { get; set; }
        public string BookName { get; set; }

        private ObservableCollection<Chapters> _lstChapters;

        public ObservableCollection<Chapters> lstChapters {

            get { return _lstChapters; }
            set { 
                // Desc changes only when a different collection is assigned; 50 chapters gives "50
                // Chapter(s)". Adding chapters to the same collection later leaves Desc unchanged.
                if (_lstChapters != value)
                {
                    _lstChapters = value;
                    Desc = this.lstChapters.Count.ToString() + " Chapter(s)";
                }
            }
        }
        public string Desc { get; set; }
    }
}
