/*
 * Shows App.Books, and turns a tapped book into the shared selection before opening ChaptersPage.
 */
using Bible.Model;
using Prism.Mvvm;
using Prism.Navigation;
using System.Collections.ObjectModel;

namespace Bible.ViewModels
{
    /// <summary>
    /// The books of the first loaded translation; a tapped book becomes App.SelectedBook and its
    /// chapters open.
    /// </summary>
    public class BooksPageViewModel : BindableBase
    {
        private INavigationService _navigationService;
        private Book _selectedBook;
        private string _title = "Books";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Reads App.Books when it is bound; a later change to App.Books raises no change notice
        /// for this property.
        /// </summary>
        public ObservableCollection<Book> Books => App.Books;

        public Book SelectedBook
        {
            get { return _selectedBook; }
            set
            {
                SetProperty(ref _selectedBook, value);
                if (SelectedBook != null)
                {
                    App.SelectedBook = SelectedBook;
                    // The shared state is set before the navigation starts. Resetting SelectedBook
                    // to null re-enters the setter, skips this block, and lets the same book be
                    // tapped again.
                    App.lstChapters = SelectedBook.lstChapters;
                    _navigationService.NavigateAsync("ChaptersPage");
                    SelectedBook = null;
                }
            }
        }

        public BooksPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }
    }
}
