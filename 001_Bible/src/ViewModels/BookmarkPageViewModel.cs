/*
 * Lists the stored bookmarks and acts on a tapped one. Selecting a bookmark opens an action sheet:
 * View shows its reference and text in an alert, and Delete removes it from the database and then
 * reloads the whole list. The repository is built from App._connection.
 */
using Bible.Model;
using Prism.Mvvm;
using Prism.Services;
using System.Collections.ObjectModel;

namespace Bible.ViewModels
{
    /// <summary>
    /// The stored bookmarks. A tapped one can be viewed or deleted; after a delete the list shows
    /// what is stored.
    /// </summary>
    public class BookmarkPageViewModel : BindableBase
    {
        private IPageDialogService _dialogService;
        private DatabaseRepository rep;
        private ObservableCollection<Bookmark> _bookmarks;
        private Bookmark _selectedBookmark;
        private string _title = "Bookmarks";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ObservableCollection<Bookmark> Bookmarks
        {
            get { return _bookmarks; }
            set { SetProperty(ref _bookmarks, value); }
        }

        public Bookmark SelectedBookmark
        {
            get { return _selectedBookmark; }
            set
            {
                SetProperty(ref _selectedBookmark, value);
                // Display is not awaited, so the setter returns before the sheet is answered.
                // Display later sets SelectedBookmark to null, which re-enters this setter and
                // skips the call.
                if (SelectedBookmark != null)
                {
                    Display(SelectedBookmark);
                }
            }
        }

        public BookmarkPageViewModel(IPageDialogService dialogService)
        {
            _dialogService = dialogService;
            var connection = App._connection;
            rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);
            // Load is async void and not awaited, so Bookmarks stays null until the first query
            // completes.
            Load();
        }

        private async void Load()
        {
            Bookmarks = new ObservableCollection<Bookmark>(await rep.GetBookmarks());
        }

        private async void Display(Bookmark bookmark)
        {
            // Cancel, or any answer other than View or Delete, does nothing except clear the
            // selection.
            switch (await _dialogService.DisplayActionSheetAsync("Bookmark", "Cancel", "", "View", "Delete"))
            {
                case "View":
                    // The title reads book, chapter and verse; for example, a bookmark on Genesis
                    // chapter 1, verse 3 gives "Genesis 1:3".
                    await _dialogService.DisplayAlertAsync($"{bookmark.BookName} {bookmark.Chapter}:{bookmark.VerseNumber}", bookmark.Verse, "Ok");
                    break;
                case "Delete":
                    await rep.DeleteBookmark(bookmark);
                    Load();
                    break;
            }
            // Cleared so that the same bookmark can be tapped again.
            SelectedBookmark = null;
        }
    }
}
