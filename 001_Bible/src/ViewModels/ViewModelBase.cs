/*
 * Base view model with a bindable Title that both navigation hooks overwrite from the "id"
 * parameter whenever any parameters are passed.
 */
using Prism.Mvvm;
using Prism.Navigation;

namespace Bible.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware
    {


        private string _title;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
            // The check is on the count, not on the key, so "id" must be present whenever any
            // parameter is passed.
            if (parameters.Count > 0)
            {
                this.Title = parameters["id"].ToString();
            }
        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                this.Title = parameters["id"].ToString();
            }
        }
    }
}
