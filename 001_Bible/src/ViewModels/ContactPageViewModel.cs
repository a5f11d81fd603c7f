/*
 * Holds the fixed title "Contact us" for binding, with no other state or behaviour.
 */
using Prism.Mvvm;

namespace Bible.ViewModels
{
	public class ContactPageViewModel : BindableBase
	{
		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}
		private string _title = "Contact us";
		
		public ContactPageViewModel()
		{
		}
	}
}
