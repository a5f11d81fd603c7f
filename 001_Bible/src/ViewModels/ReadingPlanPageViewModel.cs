/*
 * Lists the user's reading plans and, when one is selected, offers a menu to view its dates and
 * notes or to delete it. Plans come from a DatabaseRepository that the constructor builds once on
 * App._connection. The constructor loads them synchronously, and OnNavigatedTo reloads them
 * through the same repository on each visit. NavigateCommand opens the AddPlan page.
 */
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
    public class ReadingPlanPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private IEventAggregator _ea;
        private IPageDialogService _dialogService;
        private Plan _plan;
        private ObservableCollection<Plan> _listPlans;
        private string _title = "Reading plan";
        private DatabaseRepository rep;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public Plan Plan
        {
            get { return _plan; }
            set
            {
                // Any non-null plan opens the menu through Display; null only clears the
                // selection.
                SetProperty(ref _plan, value);
                if (Plan != null)
                {
                    Display();
                }
            }
        }
        private async void Display()
        {
            // Any result other than Delete or View, including Cancel, leaves the plan untouched.
            string result = await _dialogService.DisplayActionSheetAsync("Menu", "Cancel", "", "Delete", "View");
            switch (result)
            {
                case "Delete":
                    string answer = await _dialogService.DisplayActionSheetAsync("Delete?", "Cancel", "Ok");
                    switch (answer)
                    {
                        case "Ok":
                            // A count above zero counts as success, and the plan is then removed
                            // from ListPlans in place once the alert closes, with no reload.
                            int deleted = await rep.DeletePlan(Plan);
                            if (deleted > 0)
                            {
                                await _dialogService.DisplayAlertAsync("Delete", "Plan successfully deleted...", "Ok");
                                ListPlans.Remove(Plan);
                            }
                            else
                            {
                                await _dialogService.DisplayAlertAsync("Delete", "Failed to delete plan...", "Ok");
                            }
                                break;
                        case "Cancel":
                            break;
                    }
                    break;
                case "View":
                    // The "d" format gives the current culture's short date pattern. The message
                    // shows the start date, then the end date taken from EndState, then the plan's
                    // notes after a blank line.
                    await _dialogService.DisplayAlertAsync(Plan.Title, "Start Date : " + Plan.StartDate.ToString("d") + "\nEnd Date   : " + Plan.EndState.ToString("d") + "\n\nNotes\n" + Plan.Notes, "Ok");
                    break;
            }
        }

        public ObservableCollection<Plan> ListPlans
        {
            get { return _listPlans; }
            set { SetProperty(ref _listPlans, value); }
        }

        public DelegateCommand NavigateCommand { get; set; }

        public ReadingPlanPageViewModel(INavigationService navigationService, IEventAggregator ea, IPageDialogService dialogService)
        {
            _dialogService = dialogService;
            _ea = ea;
            _navigationService = navigationService;
            NavigateCommand = new DelegateCommand(Navigate);

            var connection = App._connection;
            rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);
            // Waiting on the load means ListPlans is filled before the constructor returns.
            Task.Run(( async () => { ListPlans = new ObservableCollection<Plan>(await rep.GetPlans()); })).Wait();
        }

        private async void Navigate()
        {
            await _navigationService.NavigateAsync("AddPlan", null, null, true);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Reuses the constructor's repository and replaces the whole collection, so plans
            // changed in the database while away appear on return.
            ListPlans = new ObservableCollection<Plan>(await rep.GetPlans());
        }
    }
}
