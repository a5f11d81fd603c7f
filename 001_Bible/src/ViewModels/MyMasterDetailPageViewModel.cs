/*
 * Drives the reading frame around the pages. All menu items share one command, which navigates to
 * the path it is given, relative to this page. The Search command publishes SearchEvent with true.
 * The title is replaced by whatever string UpdateTitle carries.
 */
using Bible.Events;
using Bible.Model;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using System.Collections.Generic;

namespace Bible.ViewModels
{
    /// <summary>
    /// The reading frame: its menu opens a page as the detail, its title follows UpdateTitle and its
    /// Search item asks the verses page for the search bar.
    /// </summary>
    public class MyMasterDetailPageViewModel : BindableBase
    {
        private INavigationService _navigationService;
        private string _title;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public List<MenuItems> MenuItems { get; set; }

        public DelegateCommand SearchCommand { get; set; }

        public MyMasterDetailPageViewModel(INavigationService navigationService, IEventAggregator ea)
        {
            _navigationService = navigationService;
            // One command serves all seven items; which page opens depends only on the path string
            // passed to it.
            var navigate = new DelegateCommand<string>(MenuNavigate);
            // Each Path here names a page registered in App.RegisterTypes.
            MenuItems = new List<MenuItems>
            {
                new MenuItems { Name = "Bible", Path = "MultiViewPage", MenuNavigate = navigate },
                new MenuItems { Name = "Bookmarks", Path = "BookmarkPage", MenuNavigate = navigate },
                new MenuItems { Name = "Notes", Path = "NotesPage", MenuNavigate = navigate },
                new MenuItems { Name = "Reading Plan", Path = "ReadingPlanPage", MenuNavigate = navigate },
                new MenuItems { Name = "Display settings", Path = "DiplaySettingsPage", MenuNavigate = navigate },
                new MenuItems { Name = "Downloads", Path = "DownloadPage", MenuNavigate = navigate },
                new MenuItems { Name = "Settings", Path = "SettingsPage", MenuNavigate = navigate }
            };
            SearchCommand = new DelegateCommand(() => ea.GetEvent<SearchEvent>().Publish(true));
            // Title has no value until the first UpdateTitle is published.
            ea.GetEvent<UpdateTitle>().Subscribe(title => Title = title);
        }

        private async void MenuNavigate(string path)
        {
            await _navigationService.NavigateAsync(path);
        }
    }
}
