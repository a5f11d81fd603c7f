/*
 * Holds only the Settings page title, bound through BindableBase change notification.
 */
using Prism.Mvvm;

namespace Bible.ViewModels
{
    public class SettingsPageViewModel :BindableBase
    {
        private string _title = "Settings";
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
    }
}
