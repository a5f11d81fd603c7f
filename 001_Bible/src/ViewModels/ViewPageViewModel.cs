/*
 * Shows the name of a chosen file as Version, taken from the "file" navigation parameter on
 * arrival; the other properties are plain settable values, and Title has a fixed default.
 */
using System;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace Bible.ViewModels
{
   public class ViewPageViewModel : BindableBase, INavigationAware
    {

        public string Version { get; set; }
        public string Path { get; set; }
        public string Color { get; set; }
        public string Licence { get; set; }
        public string Title { get; set; } = "Multi Version Bible";
        public ViewPageViewModel()
        {

        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {


              // Expects a Files object under "file". The "as" cast yields null for any other type.
              var file= parameters["file"] as Model.Files;
              Version = file.Name;
              // Version is an auto-property with no change notice, so the change is raised by hand
              // for bindings to update.
              OnPropertyChanged(nameof(Version));
            
        }
    }
}
