/*
 * Shows the book, chapter and verse of a marked place received through UpdateMarkedPage.
 * BindMarkedPage runs when that event is published and copies the mark's fields into string
 * properties for binding. Markpage starts as an empty Mark, so it is not null before the first
 * event arrives.
 */
using Bible.Events;
using Bible.Model;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Linq;

namespace Bible.ViewModels
{
	public class MarkPageViewModel : BindableBase
	{
		private IEventAggregator _ea;
		private IPageDialogService _dialogService;
		private DatabaseRepository rep;
		public Mark Markpage { get; set; }


		private string _bookName;
		public string BookName
		{
			get { return _bookName; }
			set { SetProperty(ref _bookName, value); }
		}

		private string _chapterNumber;
		public string ChapterNumber
		{
			get { return _chapterNumber; }
			set { SetProperty(ref _chapterNumber, value); }
		}

		private string _verseNumber;
		public string VerseNumber
		{
			get { return _verseNumber; }
			set { SetProperty(ref _verseNumber, value); }
		}

		public MarkPageViewModel(INavigationService navigationService, IEventAggregator ea, IPageDialogService dialogService)
		{
			_ea = ea;
			_ea.GetEvent<UpdateMarkedPage>().Subscribe(BindMarkedPage);
			_dialogService = dialogService;
			Markpage = new Mark();
			var connection = App._connection;
			rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);
		}

		/// <summary>
		/// Only the first mark is used.
		/// </summary>
		private  void BindMarkedPage(List<Mark> obj)
		{
			// obj must hold at least one mark: with an empty list Markpage becomes null and
			// reading its BookName on the next line throws.
			Markpage = obj.FirstOrDefault(); 
			BookName = Markpage.BookName;
			ChapterNumber = Markpage.ChapterNumber.ToString();
			VerseNumber = Markpage.VerseNumber.ToString();
		}
	}
}
