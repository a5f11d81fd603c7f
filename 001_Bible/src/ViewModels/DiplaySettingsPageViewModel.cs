/*
 * Lets the user pick one of two verse layouts and preview it before continuing. Setting
 * SelectedIndex to 0 or 1 swaps the preview image and writes App.SelectedDesign, the page name
 * that ChaptersPageViewModel appends to its navigation path. The same setter sets IsSelected,
 * which LoadCommand observes to decide whether it can run; running it opens "MultiViewPage".
 */
using Bible.Events;
using Bible.Model;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace Bible.ViewModels
{
	public class DiplaySettingsPageViewModel : BindableBase
	{
		private INavigationService _navigationService;
		private IPageDialogService _dialogService;

		public DelegateCommand LoadCommand { get; set; }

		private ObservableCollection<Files> _lstFiles;

		public ObservableCollection<Files> ListFiles
		{
			get { return _lstFiles; }
			set { SetProperty(ref _lstFiles, value); }
		}

		private ImageSource _image;

		public ImageSource Image
		{
			get { return _image; }
			set { SetProperty(ref _image, value); }
		}

		private string _title = "Display settings";

		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}
		private int _selectedIndex;

		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				SetProperty(ref _selectedIndex, value);
				// A negative index, meaning no selection, changes nothing, so IsSelected keeps its
				// value; an index above 1 sets IsSelected but leaves the image and design as they
				// were.
				if (SelectedIndex >= 0)
				{
					IsSelected = true;
					switch (SelectedIndex)
					{
						case 0:
							Image = GetImage("multiView.png");
							App.SelectedDesign = "VersesPage";
							break;
                        case 1:
                            Image = GetImage("tappedView.png");
                            App.SelectedDesign = "TabbedVerses";
							break;
					}
				}
			}
		}

		private bool _isSelected;

		public bool IsSelected
		{
			get { return _isSelected; }
			set { SetProperty(ref _isSelected, value); }
		}

		private async void Load()
		{
			await _navigationService.NavigateAsync("MultiViewPage");
		}

		public DiplaySettingsPageViewModel(INavigationService navigationService, IEventAggregator ea, IPageDialogService dialogService)
		{
			_dialogService = dialogService;
			_navigationService = navigationService;
			// ObservesCanExecute re-evaluates CanExecute whenever IsSelected raises a change, so
			// the command stays disabled until a layout is picked.
			LoadCommand = new DelegateCommand(Load).ObservesCanExecute(p=>IsSelected);
		}


		/// <summary>
		/// The Image is used only to create the source that is returned; its Aspect setting is not
		/// part of that source.
		/// </summary>
		Xamarin.Forms.ImageSource GetImage(string filename)
		{
			var image = new Image() { Aspect = Aspect.AspectFill, Source = Xamarin.Forms.ImageSource.FromFile(filename) };
			return image.Source;
		}
	}
}
