/*
 * Sets up the app and keeps the state its pages share in static fields. Prism's container
 * registers each page for navigation, and startup opens StartPage inside MyNavigationPage. Init
 * must run before any view model that reads _connection is built, because those view models build
 * their DatabaseRepository from it. Init also writes the list of eight translations through
 * AddJsonFiles. The translation lists and selections below are filled by the view models as the
 * user loads translations and picks books, and later pages read them back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bible.Model;
using Bible.Views;
using Prism;

namespace Bible
{
    /// <summary>
    /// The application: registers the pages for navigation, opens the start page, and keeps the state
    /// that the pages share.
    /// </summary>
    public class App : PrismApplication
    {
        /// <summary>
        /// Set only by Init and null until then, so the constructors of AddPlanViewModel,
        /// BookmarkPageViewModel and MultiViewPageViewModel throw if they run first.
        /// </summary>
        public static StringConnection _connection;
        /// <summary>
        /// Set together with App.lstChapters by BooksPageViewModel when a book is tapped, just
        /// before ChaptersPage opens.
        /// </summary>
        public static Book SelectedBook;
        public static int selectedChapter;
        public static ObservableCollection<Chapters> lstChapters;
        public static ObservableCollection<Book> Books;
        public static List<Files> SelectedList;
        public static List<Files> ToogledItems;
        public static string SelectedDesign = "VersesPage";
        public static ObservableCollection<Verses> lstChapterVerses;
        /// <summary>
        /// One list of books per translation, filled by MultiViewPageViewModel.Navigate. A
        /// translation that was not switched on at the last load stays null.
        /// </summary>
        public static List<Book> lstKjv, lstAkjv, lstAmp, lstNkjv, lstNiv, lstbbe, lstNasb, lstEsv;

        public App(IPlatformInitializer initializer = null) : base(initializer)
        {
        }

        protected override void RegisterTypes()
        {
            // Each page is registered under its class name, which is the string used in navigation
            // paths such as "ChaptersPage".
            Container.RegisterTypeForNavigation<MyNavigationPage>();
            Container.RegisterTypeForNavigation<StartPage>();
            Container.RegisterTypeForNavigation<MultiViewPage>();
            Container.RegisterTypeForNavigation<ViewPage>();
            Container.RegisterTypeForNavigation<LoadingPage>();
            Container.RegisterTypeForNavigation<BooksPage>();
            Container.RegisterTypeForNavigation<ChaptersPage>();
            Container.RegisterTypeForNavigation<MyMasterDetailPage>();
            Container.RegisterTypeForNavigation<VersesPage>();
            Container.RegisterTypeForNavigation<TabbedVerses>();
            Container.RegisterTypeForNavigation<DiplaySettingsPage>();
            Container.RegisterTypeForNavigation<BookmarkPage>();
            Container.RegisterTypeForNavigation<NotesPage>();
            Container.RegisterTypeForNavigation<AddNotesPage>();
            Container.RegisterTypeForNavigation<DisplayNotesPage>();
            Container.RegisterTypeForNavigation<ReadingPlanPage>();
            Container.RegisterTypeForNavigation<AddPlan>();
            Container.RegisterTypeForNavigation<UnlockPage>();
            Container.RegisterTypeForNavigation<AboutPage>();
            Container.RegisterTypeForNavigation<ContactPage>();
            Container.RegisterTypeForNavigation<DownloadPage>();
            Container.RegisterTypeForNavigation<SettingsPage>();
            Container.RegisterTypeForNavigation<MarkPage>();
        }

        protected override void OnInitialized()
        {
            NavigationService.NavigateAsync("MyNavigationPage/StartPage");
        }

        /// <summary>
        /// Stores the database location, then writes the eight translations. A translation already
        /// stored is refused by AddJsonFiles, so one that was unlocked stays unlocked.
        /// </summary>
        public static void Init(StringConnection connection)
        {
            _connection = connection;
            var rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);
            // Only kjv, akjv and bbe start enabled; the other five have IsEnabled false, so they
            // show Buy.
            var files = new List<Files>
            {
                new Files { Id = 1, Path = "kjv", Name = "King James Version", IsEnabled = true },
                new Files { Id = 2, Path = "akjv", Name = "American King James Version", IsEnabled = true },
                new Files { Id = 3, Path = "bbe", Name = "Bible in Basic English", IsEnabled = true },
                new Files { Id = 4, Path = "amp", Name = "Amplified Version" },
                new Files { Id = 5, Path = "nkjv", Name = "New King James Version" },
                new Files { Id = 6, Path = "niv", Name = "New Iinternational Version" },
                new Files { Id = 7, Path = "nasb", Name = "New American King James Version" },
                new Files { Id = 8, Path = "esv", Name = "English Standard Version" }
            };
            foreach (var file in files)
            {
                // Wait blocks, so the rows are written one after another in Id order, and Init
                // returns only when all eight are done.
                rep.AddJsonFiles(file).Wait();
            }
        }
    }
}
