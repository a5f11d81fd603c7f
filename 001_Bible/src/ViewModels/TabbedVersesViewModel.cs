/*
 * Builds one tab per enabled Bible translation for the current chapter and relays chapter
 * navigation through the event aggregator. Chapter state lives in App statics (SelectedBook,
 * selectedChapter, lstChapters, lstChapterVerses, ToogledItems), which must be set before this
 * view model is created because the field initializer and constructor read them. Items projects
 * the chapter's verses into a TabbedView per translation. The constructor runs it in the
 * background, and ChapterUpdate runs it again whenever VerseEvent delivers a non-empty chapter.
 * Back and Foward only publish a step on UpdateEvent, and their commands' enabled state comes back
 * through NavigationEvent and NavigationFoward.
 */
using Bible.Events;
using Bible.Model;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Bible.ViewModels
{
    public class TabbedVersesViewModel : BindableBase
    {
        /// <summary>
        /// For example, book "Genesis" and chapter 1 give "Genesis 1"; the title published in the
        /// constructor also adds the chapter count.
        /// </summary>
        private string _title = App.SelectedBook.BookName + " " + App.selectedChapter;
        private bool _isBack = true;
        private bool _isNext = true;
        private ObservableCollection<TabbedView> _lstView;
        private IPageDialogService _dialogService;
        private DatabaseRepository rep;
        private IEventAggregator _ea;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public ObservableCollection<TabbedView> ListTabbedView
        {
            get { return _lstView; }
            set { SetProperty(ref _lstView, value); }
        }

        public DelegateCommand FowardCommand { get; set; }

        public DelegateCommand BackCommand { get; set; }


        public TabbedVersesViewModel(IPageDialogService dialogService, IEventAggregator ea)
        {
            // With 50 entries in App.lstChapters this yields "Genesis 1 / 50", which is published
            // on UpdateTitle rather than stored in Title.
            string title = App.SelectedBook.BookName + " " + App.selectedChapter +" / "+ App.lstChapters.Count;
            _ea = ea;

            // Each command is enabled only while its flag is true. Both flags start true, and in
            // this class they change only in the NavigationFoward and NavigationEvent handlers.
            FowardCommand = new DelegateCommand(Foward).ObservesCanExecute(p => IsNext);
            BackCommand = new DelegateCommand(Back).ObservesCanExecute(p => IsBack);
            ea.GetEvent<UpdateTitle>().Publish(title);
            // VerseEvent carries the verses of a newly loaded chapter and triggers a rebuild of
            // the tabs.
            _ea.GetEvent<VerseEvent>().Subscribe(ChapterUpdate);
            _ea.GetEvent<NavigationEvent>().Subscribe(UpdateBack);
            _ea.GetEvent<NavigationFoward>().Subscribe(UpdateFoward);
            _dialogService = dialogService;
            
            var connection = App._connection;
            rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);

            // This task is not awaited. The constructor returns before the tabs and highlights
            // load, so ListTabbedView and HighLightList stay null until it finishes; the bound
            // ListTabbedView is set on the main thread.
            Task.Run((async () => 
            {
                // Highlights are read before the tabs are built, but HighLightList is assigned on
                // the background thread only after the tab assignment has been queued.
                List<HighLight> _highlight = await rep.GetHighlights();
                ObservableCollection<TabbedView> tabs = await Items();
                Device.BeginInvokeOnMainThread(() => ListTabbedView = new ObservableCollection<TabbedView>(tabs));
                HighLightList = _highlight;
            }));
        }

        /// <summary>
        /// An empty verse list keeps the current tabs. Otherwise the tabs are cleared first and
        /// then replaced on the main thread, and Wait blocks the publisher until Items completes.
        /// </summary>
        private  void ChapterUpdate(ObservableCollection<Verses> obj)
        {
            if (obj.Count > 0)
            {
                ListTabbedView = new ObservableCollection<TabbedView>();
                // Wait returns as soon as BeginInvokeOnMainThread has queued the assignment, so
                // the new tabs can appear after this handler has already returned.
                Task.Run((async () => { ObservableCollection<TabbedView> tabs = await Items(); Device.BeginInvokeOnMainThread(() => ListTabbedView = new ObservableCollection<TabbedView>(tabs)); })).Wait();
                
            }
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task. Tab order follows
        /// App.ToogledItems, and a Path matching none of the lowercase cases adds no tab. Every tab
        /// is projected from the same App.lstChapterVerses, so index i is the same verse in each
        /// translation. Name is the upper-cased Path, for example "kjv" becomes "KJV".
        /// </summary>
        private Task<ObservableCollection<TabbedView>> Items()
        {
            ObservableCollection<TabbedView> _viewlist = new ObservableCollection<TabbedView>();
            // App.ToogledItems must not be null; each entry's Path picks which verse property is
            // projected.
            foreach (var _file in App.ToogledItems)
            {
                switch (_file.Path)
                {
                    
                        
                    case "amp":
                        // ToList copies the projected texts, so a tab keeps its verses even if
                        // App.lstChapterVerses is later replaced.
                        var _newAmp = App.lstChapterVerses.Select((verse) => verse.Amp);
                        // Every tab gets the same Title, book and chapter without the count, and
                        // shares the page's dialog service.
                        _viewlist.Add(new TabbedView(_dialogService) { Name = _file.Path.ToUpper(), ListVerses = _newAmp.ToList(), Title = App.SelectedBook.BookName + " " + App.selectedChapter });
                        break;
                    case "kjv":
                        var _newKjv = App.lstChapterVerses.Select((verse) => verse.Kjv);
                        _viewlist.Add(new TabbedView(_dialogService) { Name = _file.Path.ToUpper(), ListVerses = _newKjv.ToList(), Title = App.SelectedBook.BookName + " " + App.selectedChapter });
                        break;
                    case "nkjv":
                        var _newNkjv = App.lstChapterVerses.Select((verse) => verse.Nkjv);
                        _viewlist.Add(new TabbedView(_dialogService) { Name = _file.Path.ToUpper(), ListVerses = _newNkjv.ToList(), Title = App.SelectedBook.BookName + " " + App.selectedChapter });
                        break;
                    case "akjv":
                        var _newAkjv = App.lstChapterVerses.Select((verse) => verse.Akjv);
                        _viewlist.Add(new TabbedView(_dialogService) { Name = _file.Path.ToUpper(), ListVerses = _newAkjv.ToList(), Title = App.SelectedBook.BookName + " " + App.selectedChapter });
                        break;
                    case "niv":
                        var _newNiv = App.lstChapterVerses.Select((verse) => verse.Niv);
                        _viewlist.Add(new TabbedView(_dialogService) { Name = _file.Path.ToUpper(), ListVerses = _newNiv.ToList(), Title = App.SelectedBook.BookName + " " + App.selectedChapter });
                        break;
                    case "bbe":
                        var _newBbe = App.lstChapterVerses.Select((verse) => verse.Bbe);
                        _viewlist.Add(new TabbedView(_dialogService) { Name = _file.Path.ToUpper(), ListVerses = _newBbe.ToList(), Title = App.SelectedBook.BookName + " " + App.selectedChapter });
                        break;
                    case "nasb":
                        var _newNasb = App.lstChapterVerses.Select((verse) => verse.Nasb);
                        _viewlist.Add(new TabbedView(_dialogService) { Name = _file.Path.ToUpper(), ListVerses = _newNasb.ToList(), Title = App.SelectedBook.BookName + " " + App.selectedChapter });
                        break;
                    case "esv":
                        var _newEsv = App.lstChapterVerses.Select((verse) => verse.Esv);
                        _viewlist.Add(new TabbedView(_dialogService) { Name = _file.Path.ToUpper(), ListVerses = _newEsv.ToList(), Title = App.SelectedBook.BookName + " " + App.selectedChapter });
                        break;
                }
            }
            return Task.FromResult(_viewlist);
        }
        private void Back()
        {
            // Publishes -1 on UpdateEvent and leaves the chapter change to its subscribers; the
            // tabs rebuild only when a VerseEvent arrives.
            _ea.GetEvent<UpdateEvent>().Publish(-1);
        }

        private void Foward()
        {
            // Same as Back, with a step of +1.
            _ea.GetEvent<UpdateEvent>().Publish(1);
        }

        public bool IsBack
        {
            get { return _isBack; }
            set { SetProperty(ref _isBack, value); }
        }

        public bool IsNext
        {
            get { return _isNext; }
            set { SetProperty(ref _isNext, value); }
        }

        /// <summary>
        /// Null until the constructor's background load or LoadHighLighted assigns it.
        /// </summary>
        public IEnumerable<HighLight> HighLightList { get; private set; }
        private void UpdateFoward(bool obj)
        {
            // The bool from NavigationFoward turns FowardCommand on or off through
            // ObservesCanExecute.
            IsNext = obj;
        }
        private void UpdateBack(bool obj)
        {
            // The bool from NavigationEvent turns BackCommand on or off the same way.
            IsBack = obj;
        }

        private async void LoadHighLighted()
        {
            // Replaces HighLightList with a fresh read from the repository; being async void,
            // callers cannot wait for it.
            HighLightList = await rep.GetHighlights();
        }
    }
}
