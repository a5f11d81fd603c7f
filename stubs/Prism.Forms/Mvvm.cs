// Stand-in for Prism's MVVM base (Prism.Mvvm): BindableBase, and ViewModelLocator, which gives a view
// the view model named after it (Bible.Views.XPage -> Bible.ViewModels.XPageViewModel).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class ViewModelLocator
    {
        /// <summary>Builds a view model of the given type for the given view; set by the application.</summary>
        internal static Func<Page, Type, object> Factory;

        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: Autowire);

        public static bool? GetAutowireViewModel(BindableObject view) => (bool?)view.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject view, bool? value) => view.SetValue(AutowireViewModelProperty, value);

        static void Autowire(BindableObject view, object oldValue, object newValue)
        {
            var type = view.GetType();
            // This stub always appends ViewModel, so a view named XView would look for
            // XViewViewModel. Prism's default convention appends only Model to a name that ends in
            // View.
            var viewModel = type.Assembly.GetType(type.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel");
            if ((bool?)newValue == true && viewModel != null)
                view.BindingContext = Factory(view as Page, viewModel);
        }
    }
}
