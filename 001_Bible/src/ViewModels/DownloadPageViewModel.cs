/*
 * Holds the fixed title "Downloads" for binding and has no other state or behaviour.
 */
using Prism.Mvvm;

namespace Bible.ViewModels
{
	public class DownloadPageViewModel : BindableBase
	{
		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}
		private string _title = "Downloads";

		public DownloadPageViewModel()
		{
              
        }
	}
}
