/*
 * Lists the files that are not yet enabled and, when one is picked, hands it to a GetProduct
 * instance and then navigates to MultiViewPage. The constructor builds the repository from
 * App._connection and fills ListFiles on a worker thread, waiting until that load finishes.
 * Setting SelectedFile to a file starts the product call and the navigation on a background task.
 */
using Bible.Model;
using Plugin.InAppBilling;
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Newtonsoft.Json;
using Prism;
using Prism.Events;
using Bible.Events;
using Prism.Mvvm;
using System.Collections.ObjectModel;
using SQLite.Net.Attributes;
using Xamarin.Forms;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Bible.Interface;

namespace Bible.ViewModels
{
    public class UnlockPageViewModel : BindableBase
    {
        IPageDialogService dialogService;

        IEventAggregator _ea;
  


        INavigationService _nav;

      
        private string _title = "Unlock features";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        IProduct _product;
      
        private Files _selectedFile;
        DatabaseRepository rep;
        public Files SelectedFile
        {
            get { return _selectedFile; }
            set {

                SetProperty(ref _selectedFile, value);

                // Clearing the selection to null starts nothing.
                if (SelectedFile !=null)
                {
                    // Navigation waits until the product call finishes, but the setter returns at
                    // once without waiting for either.
                    Task.Run(async () => { await _product.Product(SelectedFile);
                        await _nav.NavigateAsync("MultiViewPage");
                    });
                }
                
            }
        }


        private ObservableCollection<Files> _listFiles;

        public ObservableCollection<Files> ListFiles
        {
            get { return _listFiles; }
            set { SetProperty(ref _listFiles, value); }
        }




        public UnlockPageViewModel(IEventAggregator ea,IPageDialogService _dialogService, INavigationService navigationService)
        {
           
            _ea = ea;
            _nav = navigationService;
         
            dialogService = _dialogService;

            _product = new GetProduct(_dialogService);

         
            StringConnection connection = App._connection;

            
                rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);

                var set = Task.Run(async () => {

                    var msg = await rep.GetJsonFiles();
                    var lstList = msg;

                    // Keeps only the entries whose IsEnabled is false, which are the ones still to
                    // unlock.
                    this.ListFiles = new ObservableCollection<Files>(lstList.Where(p => p.IsEnabled == false));

                 });
                // Waits for the load task, so ListFiles is already set when the constructor
                // returns.
                Task.WaitAny(set);
            
          
        }
    }
}
