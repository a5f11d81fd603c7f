/*
 * Collects a title, notes, a start date and a due date for a reading plan. The repository is built
 * from App._connection, so App.Init must have run first. Save checks the title, writes the plan,
 * and only then goes back.
 */
using Bible.Model;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;

namespace Bible.ViewModels
{
    /// <summary>
    /// A new reading plan: Save stores it and goes back. A plan needs a title.
    /// </summary>
    public class AddPlanViewModel : BindableBase
    {
        private INavigationService _navigationService;
        private IPageDialogService _dialogService;
        private DatabaseRepository rep;
        private string _title = "Add plan";
        private string _planTitle;
        private string _notes;
        /// <summary>
        /// Both dates start at today's date with no time part, until the pickers change them.
        /// </summary>
        private DateTime _startDate = DateTime.Today;
        private DateTime _dueDate = DateTime.Today;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string PlanTitle
        {
            get { return _planTitle; }
            set { SetProperty(ref _planTitle, value); }
        }

        public string Notes
        {
            get { return _notes; }
            set { SetProperty(ref _notes, value); }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value); }
        }

        public DateTime DueDate
        {
            get { return _dueDate; }
            set { SetProperty(ref _dueDate, value); }
        }

        public DelegateCommand SaveCommand { get; set; }

        public AddPlanViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            SaveCommand = new DelegateCommand(Save);
            var connection = App._connection;
            rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);
        }

        private async void Save()
        {
            // A null, empty or whitespace-only title shows an alert and saves nothing.
            if (string.IsNullOrWhiteSpace(PlanTitle))
            {
                await _dialogService.DisplayAlertAsync("Reading plan", "Please enter a title.", "Ok");
                return;
            }
            // DueDate is written into the plan's EndState. AddPlan is awaited, so the plan is
            // stored before the previous page appears.
            await rep.AddPlan(new Plan { Title = PlanTitle, Notes = Notes, StartDate = StartDate, EndState = DueDate });
            await _navigationService.GoBackAsync();
        }
    }
}
