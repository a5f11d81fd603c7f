/*
 * Turns a tapped chapter into a list of verse rows for the verse pages, and moves between chapters
 * on request. The SelectedItem setter records App.selectedChapter and has GetMultiVerses fill
 * App.lstChapterVerses by looking up each verse in eight translation lists through getVerse. It
 * then navigates to the layout named by App.SelectedDesign. UpdateFromVerses, fed by UpdateEvent,
 * shifts App.selectedChapter and republishes the rebuilt rows along with chapter and edge-state
 * events. HighLightList is loaded from the database in the constructor and must be in place before
 * rows are built, since each row's foreground comes from it.
 */
using Bible.Events;
using Bible.Model;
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
	/// <summary>
	/// Chapter list for the selected book. Picking a chapter builds one row per verse across eight
	/// translations into App.lstChapterVerses and opens the chosen layout. UpdateEvent steps to a
	/// neighbouring chapter.
	/// </summary>
	public class ChaptersPageViewModel : BindableBase,INavigationAware
	{
		private IEventAggregator _ea;
		private INavigationService navigation;
		/// <summary>
		/// Static so that a new instance can drop the previous instance's subscription before
		/// adding its own; see the constructor.
		/// </summary>
		private static SubscriptionToken _updateToken;

		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}

		/// <summary>
		/// Read once when the instance is created, so App.SelectedBook must be set before this view
		/// model is built.
		/// </summary>
		private string _title = App.SelectedBook.BookName;

		private object _selectedItem;

		public object SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				SetProperty(ref _selectedItem, value);
				if (SelectedItem != null)
				{
					// Stored before the verses are built; UpdateFromVerses later steps from this
					// value.
					App.selectedChapter = ((Chapters)SelectedItem).ChapterNumber;
					
					// The verses are built on a worker thread, but the setter waits for it. This
					// makes App.lstChapterVerses complete before navigation starts.
					var task = Task.Factory.StartNew(() =>
					{
						GetMultiVerses(((Chapters)SelectedItem).ChapterNumber, ((Chapters)SelectedItem).Verses);
					});
					Task.WaitAll(task);

					NavigationParameters prm = new NavigationParameters();
					// Passes the book's chapter count under "id", not the chosen chapter number.
					prm.Add("id", App.SelectedBook.lstChapters.Count);
					// The path starts with "/", so Prism replaces the navigation stack; the last
					// segment is the layout set on the display settings page ("VersesPage" or
					// "TabbedVerses").
					navigation.NavigateAsync("/MyNavigationPage/MyMasterDetailPage/" + App.SelectedDesign, prm);
					// Clears the selection; the setter runs again with null and skips this block,
					// so nothing is rebuilt twice.
					SelectedItem = null;
				}

			}
		}
		 
		private ObservableCollection<HighLight> _highLightList;

		Bible.Model.DatabaseRepository rep;
		private Prism.Services.IPageDialogService _dialogService;

		public ObservableCollection<HighLight> HighLightList
		{
			get { return _highLightList; }
			set { SetProperty(ref _highLightList, value); }
		}
		
		/// <summary>
		/// Replaces App.lstChapterVerses with one row per entry in ListVerses. A translation that lacks
		/// the verse gets empty text and IsVisible false.
		/// </summary>
		void GetMultiVerses(int Chapter, List<Verse> ListVerses)
		{
			// A new collection is made on each call, so holders of the previous one do not see
			// these rows; UpdateFromVerses republishes it through VerseEvent.
			App.lstChapterVerses = new ObservableCollection<Verses>();
			foreach (var verse in ListVerses)
			{
				string amp = ""; string kjv = ""; string Nkjv = ""; string Akjv = "";
				string Niv = "";
				string bbe = ""; string Nasb = "";
				string esv = "";

				// Each lambda writes only its own local, and Parallel.Invoke returns after all
				// eight finish, so every string is complete when the row is built.
				Parallel.Invoke(
					() =>
					{
						kjv = getVerse(App.lstKjv, App.SelectedBook.BookName, Chapter, verse.VerseNumber);
					}, () =>
					{
						Akjv = getVerse(App.lstAkjv, App.SelectedBook.BookName, Chapter, verse.VerseNumber);
					}, () =>
					{
						amp = getVerse(App.lstAmp, App.SelectedBook.BookName, Chapter, verse.VerseNumber);
					}, () =>
					{
						Nkjv = getVerse(App.lstNkjv, App.SelectedBook.BookName, Chapter, verse.VerseNumber);
					}, () =>
					{
						Niv = getVerse(App.lstNiv, App.SelectedBook.BookName, Chapter, verse.VerseNumber);
					}, () =>
					{
						bbe = getVerse(App.lstbbe, App.SelectedBook.BookName, Chapter, verse.VerseNumber);
					}, () =>
					{
						Nasb = getVerse(App.lstNasb, App.SelectedBook.BookName, Chapter, verse.VerseNumber);
					}, () =>
					{
						esv = getVerse(App.lstEsv, App.SelectedBook.BookName, Chapter, verse.VerseNumber);
					});
				
				string foreground = "";

				// A verse is highlighted when any saved highlight matches its book, chapter and
				// verse number; e.g. a highlight for John 3:16 makes row 16 of John 3 "Blue" in
				// every translation and leaves the other rows "#000000".
				if (HighLightList.Where(p => p.BookName == App.SelectedBook.BookName && p.Chapter == Chapter
						&& p.verseNumber == verse.VerseNumber).FirstOrDefault() != null)
				{
					foreground = "Blue";
				}
				else
				{
					foreground = "#000000";
				}

				
				// Each translation's Verse carries its own fixed Color and display Name; IsVisible
				// lets the view hide translations whose text came back empty.
				App.lstChapterVerses.Add(new Verses
				{
					Akjv = new Verse { ChapterVerse = Akjv,Color="#cf0626",id=null,Name="American King James Version", VerseNumber = verse.VerseNumber, IsVisible = !string.IsNullOrEmpty(Akjv),Foreground=foreground },
					Amp = new Verse { ChapterVerse = amp, IsVisible = !string.IsNullOrEmpty(amp), VerseNumber = verse.VerseNumber,Name="Amplified Version",Color="#00ff7f",id=null,  Foreground = foreground },
					Bbe = new Verse { ChapterVerse = bbe, IsVisible = !string.IsNullOrEmpty(bbe),Color= "#009a9a", Name="Bible in Basic English", VerseNumber = verse.VerseNumber,Foreground=foreground },
					Kjv = new Verse { Name="King James Version",VerseNumber = verse.VerseNumber, ChapterVerse = kjv, IsVisible = !string.IsNullOrEmpty(kjv),Color="#201f35",Foreground = foreground },
					Esv = new Verse { ChapterVerse = esv,Color="#512544",IsVisible=!string.IsNullOrEmpty(esv),Name="English Standard Version", VerseNumber = verse.VerseNumber,  Foreground = foreground },
					Nasb = new Verse { VerseNumber = verse.VerseNumber,Name="New American King James Version", ChapterVerse = Nasb,Color="#e8702a", IsVisible = !string.IsNullOrEmpty(Nasb), Foreground = foreground },
					Niv = new Verse { Color="#667299",ChapterVerse = Niv, Name="New Iinternational Version",VerseNumber=verse.VerseNumber, IsVisible = !string.IsNullOrEmpty(Niv), Foreground = foreground },
					Nkjv = new Verse { IsVisible = !string.IsNullOrEmpty(Nkjv), VerseNumber = verse.VerseNumber, ChapterVerse = Nkjv,Color="#2c7bb5",Name="New King James Version", Foreground = foreground },
				});
			}
		}


		private ObservableCollection<Chapters> _lstChapters;

		public ObservableCollection<Chapters> lstChapters
		{
			get { return _lstChapters; }
			set { SetProperty(ref _lstChapters, value); }
		}
		public ChaptersPageViewModel(INavigationService navigationService, IEventAggregator ea, Prism.Services.IPageDialogService _dialogService)
		{
			this._dialogService = _dialogService;
			_ea = ea;
			
			// Assigns the same collection App holds, not a copy.
			lstChapters = App.lstChapters;
			navigation = navigationService;
			// Removing the old token first keeps a single live handler:
			// keepSubscriberReferenceAlive holds the subscriber strongly, so every earlier
			// instance would otherwise keep stepping chapters too.
			_ea.GetEvent<UpdateEvent>().Unsubscribe(_updateToken);
			_updateToken = _ea.GetEvent<UpdateEvent>().Subscribe(UpdateFromVerses, keepSubscriberReferenceAlive: true);
			var connection = App._connection;
			// Built from the shared App connection's platform and path; LoadHighLights reads
			// through it.
			rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);

			// Waited for on a worker thread, so HighLightList is set before a chapter can be tapped.
			Task.Run(LoadHighLights).Wait();
		}

		private async Task LoadHighLights()
		{
			// Replaces the whole collection with the stored highlights, which GetMultiVerses
			// checks for every verse.
			HighLightList = new ObservableCollection<HighLight>(await rep.GetHighlights());
		}

		/// <summary>
		/// The step is added to the current chapter. Chapters are 1-based, so chapter 3 with step
		/// 1 reads lstChapters[3], the fourth chapter.
		/// </summary>
		private void UpdateFromVerses(int step)
		{
			int chapter = App.selectedChapter + step;
			var lstChapters = App.SelectedBook.lstChapters;
			if (chapter > 0 && chapter <= lstChapters.Count)
			{
				// Publishing true on both events undoes a false sent earlier when an edge was
				// reached.
				_ea.GetEvent<NavigationEvent>().Publish(true);
				_ea.GetEvent<NavigationFoward>().Publish(true);

				// Index chapter - 1 because chapters are 1-based; App.selectedChapter is advanced
				// only after the rows are built, and VerseEvent carries the new collection.
				GetMultiVerses(chapter, App.SelectedBook.lstChapters[chapter - 1].Verses);
				_ea.GetEvent<VerseEvent>().Publish(App.lstChapterVerses);
				App.selectedChapter += step;

				// The chapter number and the total are both published as strings.
				_ea.GetEvent<ChapterEvent>().Publish(App.selectedChapter.ToString());
				_ea.GetEvent<TotalChaptersEvent>().Publish(lstChapters.Count.ToString());
			}
			else
			{
				// Out of range: with 5 chapters, step -1 from chapter 1 gives 0 and sends
				// NavigationEvent false; step +1 from chapter 5 gives 6 and sends NavigationFoward
				// false. App.selectedChapter is left unchanged.
				if (chapter <= 0)
				{
					_ea.GetEvent<Bible.Events.NavigationEvent>().Publish(false);
				}
				else if (chapter >= lstChapters.Count)
				{
					_ea.GetEvent<Bible.Events.NavigationFoward>().Publish(false);
				}

			}
		}
		/// <summary>
		/// Returns "Blue" when HighLightList contains a HighLight equal, under HighLight's
		/// equality, to the given book, chapter and verse, and "#fff" otherwise; an empty list
		/// returns "#fff" without searching.
		/// </summary>
		private string GetHighLight(string BookName, int Chapter, int Verse)
		{
			string background = "";
			if (HighLightList.Count > 0)
			{
				Func<HighLight, bool> isfound = (prop) =>
				{
					return HighLightList.Contains(prop);
				};

				var found = isfound(new HighLight
				{
					BookName = BookName,
					Chapter = Chapter,
					verseNumber = Verse
				});

				if (found)
				{
					background = "Blue";
				}
				else
				{
					background = "#fff";
				}
			}
			else
			{
				background = "#fff";
			}
			return background;
		}

		string getVerse(List<Book> lst, string book, int chapter, int verse)
		{
			var verseString = "";
			if (lst != null)
			{
				// A book matches on its exact name or on the name with trailing 's' characters
				// removed, e.g. "Psalms" also finds "Psalm". Each ?. stops at a missing book or
				// chapter, so a miss at any level leaves found null and the result empty.
				var found = lst.Where(p => p.BookName == book || p.BookName == book.TrimEnd('s'))
					.FirstOrDefault()?.lstChapters.Where(p => p.ChapterNumber == chapter)
					.FirstOrDefault()
					?.Verses.Where(p => p.VerseNumber == verse).FirstOrDefault();

				if (found != null)
				{
					verseString = found.ChapterVerse;
				}
				else
				{
					verseString = "";
				}

			}
			return verseString;
		}

		/// <summary>
		/// Uses the same book matching as getVerse. Returns an empty list when lstbook is null or
		/// lacks the book or chapter.
		/// </summary>
		private List<Verse> getverseList(List<Book> lstbook, string book, int chapter)
		{
			List<Verse> lstverseTemp = new List<Verse>();
			if (lstbook != null)
			{
				lstverseTemp = lstbook.Where(p => p.BookName == book || p.BookName == book.TrimEnd('s'))
					.FirstOrDefault()?.lstChapters.Where(p => p.ChapterNumber == chapter)
					.FirstOrDefault()
					?.Verses ?? lstverseTemp;
			}
			return lstverseTemp;
		}

		public void OnNavigatedFrom(NavigationParameters parameters)
		{
		}

		public void OnNavigatedTo(NavigationParameters parameters)
		{
		}
	}
}
