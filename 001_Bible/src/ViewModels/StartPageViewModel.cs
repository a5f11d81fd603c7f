/*
 * Supplies the start page's menu of seven entries and navigates to an entry's page when it is
 * selected. Each StartMenu item carries a display name, an image file, a description and a Path.
 * The Path is passed directly to the navigation service as the target page. All selection handling
 * happens in the StartMenu setter, which navigates and then clears the selection.
 */
using Bible.Model;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Prism.Events;

namespace Bible.ViewModels
{
    public class StartPageViewModel : BindableBase, INotifyPropertyChanged
    {
        private List<StartMenu> _startMenulist;
        private string _title = "Holy Bible";
        private StartMenu _startMenu;
        private INavigationService _navigationService;
        private bool _isLoaded = true;

        public List<StartMenu> StartMenuList
        {
            get { return _startMenulist; }
            set { SetProperty(ref _startMenulist, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }

        }

        public StartMenu StartMenu
        {
            get { return _startMenu; }
            set
            {
                SetProperty(ref _startMenu, value);
                if (StartMenu != null)
                {
                    // NavigateAsync is not awaited, so the setter goes on to clear the selection
                    // while navigation is still running.
                    _navigationService.NavigateAsync(StartMenu.Path, null, null, true);
                    // Setting null re-enters this setter, where the null check prevents a second
                    // navigation. Clearing the selection lets the same entry be tapped again and
                    // raise a fresh change.
                    StartMenu = null;
                }

            }
        }

        public bool IsLoaded
        {
            get { return _isLoaded; }
            set { SetProperty(ref _isLoaded, value); }
        }

        public DelegateCommand<string> LoadCommand { get; set; }

        public StartPageViewModel(INavigationService navigationService, IEventAggregator ea)
        {
            //instalization of menu list
            StartMenuList = new List<StartMenu>
            {
                new StartMenu { Name = "Bible",Image = "bible.png",Path = "MultiViewPage",Desc = "Study bible, search for scriptures" },
                new StartMenu { Name = "Bookmark",Image = "bookmark.png",Path = "BookmarkPage",Desc = "Quick reference to favorite verses" },
                new StartMenu { Name = "Features",Image = "unlock.png",Path = "UnlockPage",Desc = "unlock features and remove ads" },
                new StartMenu { Name = "About us",Image = "aboutus.png",Path = "AboutPage",Desc = "For more information about us" },
                new StartMenu { Name = "Contact Us",Image = "contact.png",Path = "ContactPage",Desc = "For more information Contact us." },
                new StartMenu { Name = "Notes",Image = "notes.png",Path = "NotesPage",Desc = "Add, read and delete notes." },
                new StartMenu { Name = "Reading Plan",Image = "plan.png",Path = "ReadingPlanPage",Desc = "Plan for your study."}
            };
            // Nothing in the constructor navigates, so storing the service after the list is built
            // is harmless.
            _navigationService = navigationService;
        }
    }
}
