/*
 * Shows one note passed in by navigation and lets the user delete it or go back. OnNavigatedTo
 * reads the note from the "id" parameter. Delete asks for confirmation and, on "Delete", publishes
 * DeleteNoteEvent with the note so a subscriber can remove it, then returns to the previous page.
 */
using Bible.Events;
using Bible.Model;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace Bible.ViewModels
{
	public class DisplayNotesPageViewModel : BindableBase, INavigationAware
	{
		private INavigationService _navigation;
		private Prism.Events.IEventAggregator _ea;
		private Prism.Services.IPageDialogService _dialogService;

		private Notes _note;

		public Notes Note
		{
			get { return _note; }
			set { SetProperty(ref _note, value); }
		}
		
		public DelegateCommand DeleteCommand { get; set; }

		public DelegateCommand NavigationCommand { get; set; }

		public DisplayNotesPageViewModel(INavigationService navigationService, IEventAggregator ea, IPageDialogService dialogService)
		{
			_navigation = navigationService;
			_ea = ea;
			_dialogService = dialogService;
			DeleteCommand = new DelegateCommand(Delete);
			NavigationCommand = new DelegateCommand(Navigate);
		}

		private async void Navigate()
		{
			await _navigation.GoBackAsync();
		}

		 

		private async void Delete()
		{
			var choice = await _dialogService.DisplayActionSheetAsync("Delete this note", "", "", "Delete", "Cancel");
			// Any result other than "Delete", including a dismissed sheet, leaves the note alone
			// and stays on this page.
			switch (choice)
			{
				case "Delete":
					_ea.GetEvent<DeleteNoteEvent>().Publish(Note);
					await _navigation.GoBackAsync();
					break;
				case "Cancel":
					break;
			}
		}
		
		public void OnNavigatedFrom(NavigationParameters parameters)
		{
		}

		public void OnNavigatedTo(NavigationParameters parameters)
		{
			if (parameters.ContainsKey("id"))
			{
				// The as cast leaves Note null when the parameter is not a Notes.
				Note = parameters["id"] as Notes;
			}
		}
	}
}
