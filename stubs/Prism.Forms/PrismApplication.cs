// Stand-in for Prism.Unity.Forms' application base and container (namespace Prism): pages registered
// for navigation by name, and view models built with the services their constructors ask for.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
    }

    public class Container
    {
        readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();
        readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public void RegisterTypeForNavigation<TView>(string name = null) where TView : Page
        {
            _pages[name ?? typeof(TView).Name] = typeof(TView);
        }

        public void RegisterInstance<T>(T instance)
        {
            _instances[typeof(T)] = instance;
        }

        public Page CreatePage(string name)
        {
            return (Page)Activator.CreateInstance(_pages[name]);
        }

        /// <summary>Builds the type with its widest constructor; a navigation service belongs to the page.</summary>
        public object Resolve(Type type, Page page = null)
        {
            if (_instances.TryGetValue(type, out var instance)) return instance;
            if (type == typeof(INavigationService)) return new PageNavigationService(this, page);
            // An unregistered interface or abstract type has no public constructor, so First
            // throws InvalidOperationException here, where Unity throws its
            // ResolutionFailedException.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType, page)).ToArray());
        }
    }

    public abstract class PrismApplication : Application
    {
        /// <summary>
        /// The initializer is ignored; Prism has it register platform types, and this empty
        /// interface gives it nothing to call.
        /// </summary>
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            Container.RegisterInstance<IPageDialogService>(new PageDialogService());
            ViewModelLocator.Factory = (page, type) => Container.Resolve(type, page);
            NavigationService = new PageNavigationService(Container, null);
            RegisterTypes();
            OnInitialized();
        }

        public Container Container { get; } = new Container();

        public INavigationService NavigationService { get; }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();
    }
}
