/*
 * Holds a title, a name and a list of verses, and reacts when a verse is selected. The constructor
 * builds an Addition from the dialog service, and the SelectedVerse setter passes each newly
 * selected verse to that object's Display.
 */
using Bible.Interface;
using Prism.Services;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Bible.Model
{
    public class TabbedView
    {
        string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public List<Verse> ListVerses { get; set; }
        Verse _selectedVerse;
        IAddition _addition;
        public Verse SelectedVerse
        {
            get
            {

                return _selectedVerse;
            }

            set
            {
                // Assigning the same verse again does nothing, so Display runs once per change;
                // the comparison uses Verse's != operator, which compares references unless Verse
                // overloads it.
                if (_selectedVerse != value)
                {
                    _selectedVerse = value;

                    // _addition is set only in the constructor, so every instance has one.
                    _addition.Display(SelectedVerse);
                }

            }
        }

        public TabbedView(IPageDialogService _dialog)
        {
            _addition = new Addition(_dialog);
        }
    }

}
