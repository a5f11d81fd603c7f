using Prism.Mvvm;

namespace Bible.Model
{
    /// <summary>
    /// One verse of one translation. Color and Foreground tell the view when they change, so a
    /// highlight shows at once.
    /// </summary>
    public class Verse : BindableBase
    {
        private string _color;
        private string _foreground;

        public int VerseNumber { get; set; }
        public string ChapterVerse { get; set; }
        public string Name { get; set; }
        public bool IsVisible { get; set; }
        public string id { get; set; }

        public string Color
        {
            get { return _color; }
            set { SetProperty(ref _color, value); }
        }

        public string Foreground
        {
            get { return _foreground; }
            set { SetProperty(ref _foreground, value); }
        }
    }
}
