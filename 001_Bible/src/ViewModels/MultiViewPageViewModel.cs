/*
 * Lists the translation rows from the database and loads the chosen ones into App's shared lists.
 * The constructor blocks until the rows are read through a repository built from App._connection.
 * Navigate takes the rows switched on, loads each one through _display and LoadRepository, files
 * its books under the matching App list, records it in App.SelectedList, and then opens
 * LoadingPage. Tapping a row opens ViewPage with that row as the "file" parameter.
 */
using Bible.Interface;
using Bible.Model;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Bible.ViewModels
{
    /// <summary>
    /// The translations. Loading reads each one switched on into its App list, then opens the
    /// loading page; a tapped translation opens its details.
    /// </summary>
    public class MultiViewPageViewModel : BindableBase
    {
        private INavigationService _navigationService;
        private IPageDialogService _dialogService;
        private IDisplay _display = new LoadViewModel(new LoadRepository());
        private ObservableCollection<Files> _lstFiles;
        private Files _selectedItem;
        private string _title = "Translations";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ObservableCollection<Files> lstFiles
        {
            get { return _lstFiles; }
            set { SetProperty(ref _lstFiles, value); }
        }

        public Files SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                SetProperty(ref _selectedItem, value);
                if (SelectedItem != null)
                {
                    // Setting SelectedItem to null re-enters the setter with null, so the row is
                    // deselected and can be tapped again.
                    _navigationService.NavigateAsync("ViewPage", new NavigationParameters { { "file", SelectedItem } });
                    SelectedItem = null;
                }
            }
        }

        public DelegateCommand NavigateCommand { get; set; }

        public DelegateCommand<string> BuyCommand { get; set; }

        public MultiViewPageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            NavigateCommand = new DelegateCommand(Navigate);
            // The name passed in does not choose the page: every buy button opens UnlockPage.
            BuyCommand = new DelegateCommand<string>(async name => await _navigationService.NavigateAsync("UnlockPage"));
            var connection = App._connection;
            var rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);
            // Task.Run followed by Wait blocks the constructor until the rows are read, so
            // lstFiles is set before the page binds to it.
            Task.Run(async () => { lstFiles = new ObservableCollection<Files>(await rep.GetJsonFiles()); }).Wait();
        }

        private async void Navigate()
        {
            var toggled = lstFiles.Where(p => p.IsToggled).ToList();
            if (toggled.Count == 0)
            {
                await _dialogService.DisplayAlertAsync("Load", "Switch on at least one translation.", "Ok");
                return;
            }
            // All eight lists are cleared first, so a translation switched off since the last load
            // does not keep its old books.
            App.lstKjv = App.lstAkjv = App.lstAmp = App.lstNkjv = App.lstNiv = App.lstbbe = App.lstNasb = App.lstEsv = null;
            App.SelectedList = new List<Files>();
            foreach (var file in toggled)
            {
                var loaded = await _display.LoadVersions(file);
                var books = (await new LoadRepository(loaded.JsonFile).Load()).ToList();
                // Path picks the App list. For example, switching on kjv and bbe sets lstKjv and
                // lstbbe and leaves the other six null. A Path outside these eight still joins
                // SelectedList but fills no list.
                switch (file.Path)
                {
                    case "kjv": App.lstKjv = books; break;
                    case "akjv": App.lstAkjv = books; break;
                    case "amp": App.lstAmp = books; break;
                    case "nkjv": App.lstNkjv = books; break;
                    case "niv": App.lstNiv = books; break;
                    case "bbe": App.lstbbe = books; break;
                    case "nasb": App.lstNasb = books; break;
                    case "esv": App.lstEsv = books; break;
                }
                App.SelectedList.Add(loaded);
            }
            // ToogledItems gets the rows taken from lstFiles, while SelectedList holds the rows
            // returned by LoadVersions; both are in list order.
            App.ToogledItems = toggled;
            await _navigationService.NavigateAsync("LoadingPage");
        }
    }
}
