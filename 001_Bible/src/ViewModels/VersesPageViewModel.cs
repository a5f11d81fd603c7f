/*
 * Drives the verse page for the current chapter: it shows a copy of the chapter's verses, filters
 * them by search text, and offers a bookmark, share or highlight menu for a tapped verse. Each row
 * is a Verses entry with eight parallel translations. GetInfor, GetVerse and GetNumber each pick
 * the first translation that has text, in a fixed order starting with Akjv. Other parts of the app
 * talk to it through Prism events: it receives verses, chapter changes, totals, search toggles and
 * navigation state, and it publishes UpdateTitle, plus UpdateEvent with -1 for back and 1 for
 * forward. Highlights are loaded in the constructor and reloaded after each new one is saved.
 */
using Bible.Events;
using Bible.Model;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace Bible.ViewModels
{
    /// <summary>
    /// View model for the verses of the current chapter. App.lstChapterVerses holds the chapter's full
    /// verse list, and lstVerses is what the page shows.
    /// </summary>
    public class VersesPageViewModel : BindableBase, INotifyPropertyChanged, INavigationAware
    {

        public string PlaceHolder
        {
            get { return _placeHolder; }
            set { SetProperty(ref _placeHolder, value); }
        }
        IPageDialogService _dialogService;

        private string _searchText;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                SetProperty(ref _searchText, value);

                // Each change filters the full chapter list again, not the current results, so
                // deleting characters widens the match.
                if (!string.IsNullOrEmpty(SearchText))
                {
                    // Matching ignores case and looks only at the Akjv and Amp texts. For example,
                    // "light" matches a verse whose Amp text contains "Light" even if its Akjv
                    // text does not; the other six translations are never searched.
                    lstVerses = new ObservableCollection<Verses>(App.lstChapterVerses.Where(p => p.Akjv.ChapterVerse.ToLower().Contains(SearchText.ToLower())||p.Amp.ChapterVerse.ToLower().Contains(SearchText.ToLower())));
                }
                else
                {
                    // Null or empty text restores App.lstChapterVerses itself, not a copy.
                    lstVerses = App.lstChapterVerses;
                }
            }
        }

        /// <summary>
        /// Built when a verse is tapped and saved as it is if Bookmark is chosen.
        /// </summary>
        private Bookmark _bookmark;

        public Bookmark Bookmark
        {
            get { return _bookmark; }
            set { SetProperty(ref _bookmark, value); }
        }


        /// <summary>
        /// Set from the TotalChaptersEvent payload or from the "id" navigation parameter.
        /// </summary>
        private string _totalChapters;

        public string TotalChapters
        {
            get { return _totalChapters; }
            set { SetProperty(ref _totalChapters, value); }
        }

        private bool _isVisible;

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }


        private ObservableCollection<Verses> _verses;

        public ObservableCollection<Verses> lstVerses
        {
            get { return _verses; }
            set { SetProperty(ref _verses, value); }
        }

        /// <summary>
        /// The stored highlights, used here only to avoid saving the same verse twice.
        /// </summary>
        private ObservableCollection<HighLight> _highLightList;

        public ObservableCollection<HighLight> HighLightList
        {
            get { return _highLightList; }
            set { SetProperty(ref _highLightList, value); }
        }


        private Verses _selectedItem;

        public Verses SelectedItem
        {
            get { return _selectedItem; }
            // Tapping a verse builds the Bookmark and opens the menu at once; setting the
            // selection back to null does nothing.
            set { SetProperty(ref _selectedItem, value);

                if (SelectedItem !=null)
                {
                    var verse= GetInfor(SelectedItem);
                    // Chapter and verse number are converted to text to fit the string columns of
                    // Bookmark.
                    Bookmark = new Bookmark() { Id=0,BookName = App.SelectedBook.BookName, Chapter = App.selectedChapter.ToString(), Verse = verse.ChapterVerse, VerseNumber = verse.VerseNumber.ToString() };
                    // Display is async void, so the setter returns before the menu is answered.
                    Display();
                }
            }
        }



        /// <summary>
        /// Returns the first translation whose ChapterVerse is non-empty, checked in the order
        /// Akjv, Amp, Bbe, Esv, Kjv, Nasb, Niv, Nkjv, and null if all of them are empty. For
        /// example, an empty Akjv with Amp text gives Amp.
        /// </summary>
        Verse GetInfor(Verses verse)
        {
            Verse result = null;
            if (!string.IsNullOrEmpty(verse.Akjv.ChapterVerse))
            {
                result = verse.Akjv;
            }
            else if (!string.IsNullOrEmpty(verse.Amp.ChapterVerse))
            {
                result = verse.Amp;

            }
            else if (!string.IsNullOrEmpty(verse.Bbe.ChapterVerse))
            {
                result = verse.Bbe;

            }
            else if (!string.IsNullOrEmpty(verse.Esv.ChapterVerse))
            {
                result = verse.Esv;

            }
            else if (!string.IsNullOrEmpty(verse.Kjv.ChapterVerse))
            {
                result = verse.Kjv;

            }
            else if (!string.IsNullOrEmpty(verse.Nasb.ChapterVerse))
            {
                result = verse.Nasb;

            }
            else if (!string.IsNullOrEmpty(verse.Niv.ChapterVerse))
            {
                result = verse.Niv;

            }
            else if (!string.IsNullOrEmpty(verse.Nkjv.ChapterVerse))
            {
                result = verse.Nkjv;

            }
            return result;
        }


        /// <summary>
        /// The same menu as Addition.Display, but it works on the tapped Verses row and the
        /// Bookmark built when the row was selected.
        /// </summary>
        private async void Display()
        {

            // Any answer other than the three actions, such as Cancel, matches no case.
            string result = await _dialogService.DisplayActionSheetAsync("Menu", "", "Cancel", "Bookmark", "Share", "Highlight");

            switch (result)
            {
                case "Bookmark":
                    var res = await rep.AddBookmark(Bookmark);

                    // Only a return value of exactly 1 counts as success.
                    if (res == 1)
                    {
                        await _dialogService.DisplayAlertAsync("Bookmark", "Done bookmarking...", "Ok");
                    }
                    else
                    {
                        await _dialogService.DisplayAlertAsync("Bookmark", "Failed bookmarking...", "Ok");
                    }

                    break;

                case "Share":
                    {
                        ShareMessage share = new ShareMessage()
                        {
                            Title = $"{App.SelectedBook?.BookName} {App.selectedChapter} vs {GetNumber(SelectedItem)}",

                            Text = GetVerse(SelectedItem),

                        };
                        // Share errors are caught and ignored, so the menu ends without an alert.
                        try
                        {
                            await CrossShare.Current.Share(share);
                        }
                        catch(Exception)
                        {

                        }
                        break;
                    }
                case "Highlight":
                    await HighLight();
                    break;

            }

        }

        /// <summary>
        /// Colours all eight translations blue before it checks the store, so a verse that is
        /// already highlighted is still recoloured but is not saved again.
        /// </summary>
        private async Task HighLight()
        {
            await Task.Run(async () =>
             {
                 if (SelectedItem != null)
                 {
                     SelectedItem.Amp.Foreground = "Blue";
                     SelectedItem.Akjv.Foreground = "Blue";
                     SelectedItem.Kjv.Foreground = "Blue";
                     SelectedItem.Nkjv.Foreground = "Blue";
                     SelectedItem.Bbe.Foreground = "Blue";
                     SelectedItem.Esv.Foreground = "Blue";
                     SelectedItem.Niv.Foreground = "Blue";
                     SelectedItem.Nasb.Foreground = "Blue";

                     // The verse number comes from the same translation order as GetNumber, so it
                     // matches the number in the share title.
                     var highlight = new HighLight() { BookName = App.SelectedBook.BookName, Chapter = App.selectedChapter, verseNumber = GetNumber(SelectedItem) };
                     // The duplicate check uses book, chapter and verse number against the list
                     // loaded at startup or after the last save.
                     var existing = this.HighLightList.Where(p => p.BookName == highlight.BookName && p.Chapter == highlight.Chapter && p.verseNumber == highlight.verseNumber).FirstOrDefault();

                     if (existing == null)
                     {

                         await rep.AddHighlight(highlight);

                         // The reload puts the new row in HighLightList, so a second Highlight on
                         // the same verse is skipped.
                         await this.LoadHighLight();
                     }
                 }

             });
        }

        /// <summary>
        /// Uses the same order as GetInfor but returns the text itself, or an empty string if no
        /// translation has any.
        /// </summary>
        private string GetVerse(Verses verse)
        {
            Func<Verse, bool> hasText = a => !string.IsNullOrEmpty(a.ChapterVerse);

            if (hasText(verse.Akjv))
            {
                return verse.Akjv.ChapterVerse;
            }
            else if (hasText(verse.Amp))
            {
                return verse.Amp.ChapterVerse;

            }
            else if (hasText(verse.Bbe))
            {
                return verse.Bbe.ChapterVerse;

            }
            else if (hasText(verse.Esv))
            {
                return verse.Esv.ChapterVerse;

            }
            else if (hasText(verse.Kjv))
            {
                return verse.Kjv.ChapterVerse;

            }
            else if (hasText(verse.Nasb))
            {
                return verse.Nasb.ChapterVerse;

            }
            else if (hasText(verse.Niv))
            {
                return verse.Niv.ChapterVerse;

            }
            else if (hasText(verse.Nkjv))
            {
                return verse.Nkjv.ChapterVerse;

            }
            return "";
        }

        /// <summary>
        /// Uses the same order again and returns the verse number, or -1 when every translation is
        /// empty.
        /// </summary>
        private int GetNumber(Verses verse)
        {
            Func<Verse, bool> hasText = a => !string.IsNullOrEmpty(a.ChapterVerse);

            if (hasText(verse.Akjv))
            {
                return verse.Akjv.VerseNumber;
            }
            else if (hasText(verse.Amp))
            {
                return verse.Amp.VerseNumber;

            }
            else if (hasText(verse.Bbe))
            {
                return verse.Bbe.VerseNumber;

            }
            else if (hasText(verse.Esv))
            {
                return verse.Esv.VerseNumber;

            }
            else if (hasText(verse.Kjv))
            {
                return verse.Kjv.VerseNumber;

            }
            else if (hasText(verse.Nasb))
            {
                return verse.Nasb.VerseNumber;

            }
            else if (hasText(verse.Niv))
            {
                return verse.Niv.VerseNumber;

            }
            else if (hasText(verse.Nkjv))
            {
                return verse.Nkjv.VerseNumber;

            }
            return -1;
        }

        /// <summary>
        /// Gates SearchCommand through ObservesCanExecute; the command can run only while this is
        /// true, and it starts false.
        /// </summary>
        private bool _isSearching;

        private IEventAggregator _ea;
        private INavigationService _navigationService;
        private bool _isSearchVisible;

        public bool IsSearching
        {
            get { return _isSearching; }
            set { SetProperty(ref _isSearching, value); }
        }

        /// <summary>
        /// Flipped by both Search methods; it controls whether the search box is shown.
        /// </summary>
        public bool SearchVisible
        {
            get { return _isSearchVisible; }
            set { SetProperty(ref _isSearchVisible, value); }
        }
        public DelegateCommand SearchCommand { get; set;  }
        public DelegateCommand FowardCommand { get; set; }
        public DelegateCommand BackCommand { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Evaluated during construction, so App.SelectedBook must already be set; this gives, for
        /// example, "Search Genesis 1".
        /// </summary>
        private string _placeHolder = $"Search {App.SelectedBook.BookName} {App.selectedChapter}";
        DatabaseRepository rep;

        public VersesPageViewModel(INavigationService navigationService, IEventAggregator ea, IPageDialogService dialogService)
        {
            // ObservesCanExecute re-checks the command whenever IsNext changes, which enables or
            // disables forward; BackCommand does the same with IsBack.
            FowardCommand = new DelegateCommand(Foward).ObservesCanExecute(p => IsNext);
            BackCommand = new DelegateCommand(Back).ObservesCanExecute(p => IsBack);
            _dialogService = dialogService;
            _ea = ea;

            // Text such as "Genesis 1 / 50": the book, the current chapter and the chapter count,
            // published at the end of the constructor.
            string _title = $"{App.SelectedBook.BookName} {App.selectedChapter} / {App.lstChapters.Count}";
            // Each event maps to one handler below; other pages push verses, chapter changes,
            // totals, search toggles and back/forward availability through them.
            this._ea.GetEvent<VerseEvent>().Subscribe(UpdateVerses);
            this._ea.GetEvent<ChapterEvent>().Subscribe(UpdateChapter);
            this._ea.GetEvent<TotalChaptersEvent>().Subscribe(UpdateTotalChapters);
            this._ea.GetEvent<SearchEvent>().Subscribe(Search);
            this._ea.GetEvent<NavigationEvent>().Subscribe(UpdateBack);
            this._ea.GetEvent<NavigationFoward>().Subscribe(UpdateFoward);
            SearchCommand = new DelegateCommand(Search).ObservesCanExecute(p => IsSearching);
            // Starts from a copy, so filtering never changes App.lstChapterVerses.
            lstVerses = new ObservableCollection<Verses>(App.lstChapterVerses);
            _navigationService = navigationService;

            StringConnection connection = App._connection;


            rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);
            var bookmark = rep.GetBookmarks();

            bookmark.ConfigureAwait(true);

            // Waited for on a worker thread, so HighLightList is set before Highlight is chosen.
            Task.Run(LoadHighLight).Wait();

            // Sends the title built above to the subscribers of UpdateTitle.
            this._ea.GetEvent<UpdateTitle>().Publish(_title);

        }
        private void Back()
        {
            // Publishes -1 for back, and Foward publishes 1; the subscriber decides what each one
            // moves.
            _ea.GetEvent<UpdateEvent>().Publish(-1);
        }
        private void Foward()
        {
            _ea.GetEvent<UpdateEvent>().Publish(value: 1);

        }

        /// <summary>
        /// Both start true, so the back and forward commands can run until a NavigationEvent or
        /// NavigationFoward says otherwise.
        /// </summary>
        private bool _isBack=true;

        public bool IsBack
        {
            get { return _isBack; }
            set { SetProperty(ref _isBack , value); }
        }

        private bool _isNext=true;

        public bool IsNext
        {
            get { return _isNext; }
            set { SetProperty(ref _isNext, value); }
        }

        private void UpdateFoward(bool obj)
        {
            IsNext = obj;
        }

        private void UpdateBack(bool obj)
        {
            IsBack = obj;
        }

        /// <summary>
        /// Replaces the whole collection rather than adding to it, so after each save the list
        /// matches what GetHighlights returns.
        /// </summary>
        private async Task LoadHighLight()
        {

            HighLightList = new ObservableCollection<HighLight>(await rep.GetHighlights());

        }
        private void BindMarkedPage(List<Mark> obj)
        {
            Mark mark = obj.FirstOrDefault();
        }

        /// <summary>
        /// Toggle from SearchEvent: if the box is visible it is always hidden; if it is hidden it
        /// takes the payload, so false keeps it hidden and true shows it.
        /// </summary>
        private void Search(bool obj)
        {
            if (SearchVisible)
            {
                SearchVisible = false;
            }
            else
            {
                SearchVisible = obj;
            }
        }

        private void UpdateTotalChapters(string obj)
        {
            TotalChapters = obj;
        }
        /// <summary>
        /// Any exception while building or publishing the title, such as App.SelectedBook being
        /// null, is shown as an alert with its message instead of escaping.
        /// </summary>
        private async void UpdateChapter(string obj)
        {
            try
            {
                // Uses the chapter text from the event; for example, "5" gives "Genesis 5 / 50".
                string _title = $"{App.SelectedBook.BookName} {obj} / {App.lstChapters.Count}";
                this._ea.GetEvent<UpdateTitle>().Publish(_title);

            }
            catch (Exception f)
            {
                await _dialogService.DisplayAlertAsync("Error", f.Message, "Ok");
            }

        }

        /// <summary>
        /// Shows a copy of the published verses and leaves App.lstChapterVerses as it is.
        /// </summary>
        private void UpdateVerses(ObservableCollection<Verses> obj)
        {
            lstVerses = new ObservableCollection<Verses>(obj);
        }

        /// <summary>
        /// Command version of the toggle: it flips SearchVisible on every call.
        /// </summary>
        private void Search()
        {

            if (SearchVisible)
            {
                SearchVisible = false;
            }
            else
            {
                SearchVisible = true;
            }
           
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Only an "id" parameter is used, and its text replaces TotalChapters.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("id"))
            {
                this.TotalChapters = parameters["id"].ToString();
            }
        }
    }
}
