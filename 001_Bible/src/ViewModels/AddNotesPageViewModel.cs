/*
 * Collects a title and text for a new note. Save checks the title, publishes the note on
 * UpdateNotesEvent and then returns to the previous page; nothing is written to the database here.
 */
using Bible.Events;
using Bible.Model;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;

namespace Bible.ViewModels
{
    /// <summary>
    /// A new note: Save hands it, dated today, to the notes list through UpdateNotesEvent and goes
    /// back. A note needs a title.
    /// </summary>
    public class AddNotesPageViewModel : BindableBase
    {
        private INavigationService _navigation;
        private IEventAggregator _ea;
        private IPageDialogService _dialogService;
        private string _title = "Add note";
        private string _noteTitle;
        private string _notesText;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string NoteTitle
        {
            get { return _noteTitle; }
            set { SetProperty(ref _noteTitle, value); }
        }

        public string NotesText
        {
            get { return _notesText; }
            set { SetProperty(ref _notesText, value); }
        }

        public DelegateCommand SaveCommand { get; set; }

        public AddNotesPageViewModel(INavigationService navigationService, IEventAggregator ea, IPageDialogService dialogService)
        {
            _navigation = navigationService;
            _ea = ea;
            _dialogService = dialogService;
            SaveCommand = new DelegateCommand(Save);
        }

        private async void Save()
        {
            // A null, empty or whitespace-only title stops the save with an alert. The note text
            // may be empty or null.
            if (string.IsNullOrWhiteSpace(NoteTitle))
            {
                await _dialogService.DisplayAlertAsync("Notes", "Please enter a title.", "Ok");
                return;
            }
            // The date is kept as text in the current culture's short date pattern, with no time
            // part.
            _ea.GetEvent<UpdateNotesEvent>().Publish(new Notes { Title = NoteTitle, NotesText = NotesText, Date = DateTime.Now.ToString("d") });
            await _navigation.GoBackAsync();
        }
    }
}
