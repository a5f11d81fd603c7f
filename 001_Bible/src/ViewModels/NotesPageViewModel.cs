/*
 * Shows the saved notes, opens a menu on a tapped note to view or delete it, and keeps the list in
 * step with notes added or deleted elsewhere. The constructor loads the notes from a
 * DatabaseRepository built on App._connection, and OnNavigatedTo builds a new repository and
 * reloads them on each visit. Notes added or deleted on other pages arrive as UpdateNotesEvent and
 * DeleteNoteEvent payloads. AddNewNotes and DeleteNote write these to the database before changing
 * the list. Selecting a note runs DisplayNote, whose dialogs choose between showing and deleting
 * it.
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
using System.Threading.Tasks;

namespace Bible.ViewModels
{
    public class NotesPageViewModel : BindableBase, INavigationAware
    {
        private ObservableCollection<Notes> _notesCollection;
        private INavigationService _navigation;
        private IEventAggregator _ea;
        private IPageDialogService _dialogService;
        private string _header = "Notes";
        private string _title = "Notes";
        private Notes _selectednote;
        private bool _isNull = true;
        private DatabaseRepository rep;
        /// <summary>
        /// Static, so the tokens are shared by all instances and each new instance can drop the
        /// previous instance's handlers before subscribing its own.
        /// </summary>
        private static SubscriptionToken _updateNotesToken;
        private static SubscriptionToken _deleteNoteToken;
        public ObservableCollection<Notes> NotesCollection
        {
            get { return _notesCollection; }
            set { SetProperty(ref _notesCollection, value); }
        }

        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public bool IsNull
        {
            get { return _isNull; }
            set { SetProperty(ref _isNull, value); }
        }

        public Notes SelectedNote
        {
            get { return _selectednote; }
            set
            {
                // Any non-null assignment opens the menu through DisplayNote; assigning null only
                // clears the selection.
                SetProperty(ref _selectednote, value);
                if (SelectedNote != null)
                {
                    DisplayNote();
                }
            }
        }

        public DelegateCommand NavigateCommand { get; set; }

        public DelegateCommand DisplayCommand { get; set; }

        public NotesPageViewModel(INavigationService navigationService, IEventAggregator ea, IPageDialogService dialogService)
        {
            NotesCollection = new ObservableCollection<Notes>();

            _navigation = navigationService;
            _ea = ea;
            _dialogService = dialogService;

            // Enabled only while IsNull is true, which is its starting value.
            NavigateCommand = new DelegateCommand(Navigate).ObservesCanExecute(p => IsNull);
            DisplayCommand = new DelegateCommand(DisplayNote);
            // Unsubscribing the tokens from the previous instance first means only the newest
            // instance handles these events, so one published note is not saved once per view
            // model created.
            _ea.GetEvent<UpdateNotesEvent>().Unsubscribe(_updateNotesToken);
            _ea.GetEvent<DeleteNoteEvent>().Unsubscribe(_deleteNoteToken);
            _updateNotesToken = _ea.GetEvent<UpdateNotesEvent>().Subscribe(AddNewNotes);
            _deleteNoteToken = _ea.GetEvent<DeleteNoteEvent>().Subscribe(DeleteNote);

            var connection = App._connection;
            rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);
            // Wait blocks until the async load finishes, so NotesCollection already holds the
            // stored notes when the constructor returns, replacing the empty collection set above.
            Task.Run((async () => { NotesCollection = new ObservableCollection<Notes>(await rep.GetNotes()); })).Wait();
        }

        private async void DisplayNote()
        {
            // The action sheet returns the text of the chosen button, with the empty string passed
            // as the destruction button; any result other than Delete or View, such as Cancel,
            // does nothing.
            string result = await _dialogService.DisplayActionSheetAsync("menu", "Cancel", "", "Delete", "View");
            switch (result)
            {
                case "Delete":
                    string answer = await _dialogService.DisplayActionSheetAsync("Delete this note", "Cancel", "Ok");
                    switch (answer)
                    {
                        case "Ok":
                            {
                                // A count above zero counts as success, and the list is then
                                // reloaded from the database rather than edited in place.
                                int deleted = await rep.DeleteNotes(SelectedNote);
                                if (deleted > 0)
                                {
                                    NotesCollection = new ObservableCollection<Notes>(await rep.GetNotes());
                                    await _dialogService.DisplayAlertAsync("Delete", "Note deleted successfully....", "Ok");
                                }
                                else
                                {
                                    await _dialogService.DisplayAlertAsync("Delete", "Note failed to delete....", "Ok");
                                }
                            }
                            break;
                        case "Cancel":
                            break;
                    }
                    break;
                case "View":
                    // For a note titled "prayer" the alert title is "PRAYER", a new line and the
                    // note's Date, with the note text as the message.
                    await _dialogService.DisplayAlertAsync("" + SelectedNote.Title.ToUpper() + "\n" + SelectedNote.Date, SelectedNote.NotesText, "Ok");
                    break;
            }
        }
        private async void DeleteNote(Notes obj)
        {
            int result = await rep.DeleteNotes(obj);
            // Only exactly one affected row counts as success; the alert is shown first, and the
            // note leaves the list after it is dismissed.
            if (result == 1)
            {
                await _dialogService.DisplayAlertAsync("Delete", "Note deleted successfully...", "Ok");
                NotesCollection.Remove(obj);
            }
            else
            {
                await _dialogService.DisplayAlertAsync("Failed", "Note failed to delete...", "Ok");
            }
        }
        private async void AddNewNotes(Notes obj)
        {
            // The note is written to the database first and appended to the list only when the
            // insert reports exactly one row, so a failed save leaves the list unchanged.
            int result = await rep.AddNotes(obj);
            if (result == 1)
            {
                NotesCollection.Add(obj);
                await _dialogService.DisplayAlertAsync("Saved", "Notes saved successfully.....", "Ok");
            }
            else
            {
                await _dialogService.DisplayAlertAsync("Failed", "Notes saving failed...", "Ok");
            }
        }
        private async void Navigate()
        {
            // Opens the page registered as AddNotesPage, passing no navigation parameters.
            await _navigation.NavigateAsync("AddNotesPage", null, null, true);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Replaces both the repository and the whole collection on every visit, so database
        /// changes made while away show up; being async void, the load completes after this method
        /// returns.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            var connection = App._connection;
            rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);
            NotesCollection = new ObservableCollection<Notes>(await rep.GetNotes());
        }
    }
}
