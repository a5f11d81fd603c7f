/*
 * Loads the books of the first selected list before the book list can be opened. The constructor
 * reads App.SelectedList[0].JsonFile through a Filerepository and a DisplayViewModel, waits until
 * loading ends, and stores the result in App.Books. Only then does IsLoaded become true, which
 * enables NavigateCommand to open BooksPage.
 */
using Bible.Model;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace Bible.ViewModels
{
    public class LoadingPageViewModel : BindableBase
    {
        private string _title = "Selected Books";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        private bool _isLoaded;

        public bool IsLoaded
        {
            get { return _isLoaded; }
            set { SetProperty(ref _isLoaded, value); }
        }



        INavigationService _navigationService;

        public LoadingPageViewModel(INavigationService navigationService, IEventAggregator ea)
        {
            _navigationService = navigationService;
            NavigateCommand = new DelegateCommand(Load).ObservesCanExecute(p => IsLoaded);
			{
				// App.SelectedList must hold at least one entry, and only the first one is loaded.
				var data = new Filerepository(App.SelectedList[0].JsonFile);

				var vm = new DisplayViewModel(data);

				var task = Task.Run(async () =>
				{
					await vm.Initialize();
				});
				// Blocks the constructor until Initialize finishes, so vm.Books is filled when it
				// is copied to App.Books.
				Task.WaitAll(task);

				App.Books = vm.Books;

			} 
            IsLoaded = true;
        }

        public DelegateCommand NavigateCommand { get; set; }

        private async void Load()
        {
            await _navigationService.NavigateAsync("BooksPage");
        }
    }
}
