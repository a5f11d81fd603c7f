// Stand-in for Prism.Forms' page navigation (Prism.Navigation). "/A/B/C" replaces the main page; a
// name navigated from a MasterDetailPage becomes its Detail; any other is pushed on the NavigationPage
// that holds the navigating page (modal where there is none). The parameters reach OnNavigatedTo of
// each page shown and OnNavigatedFrom of the page left; a page popped calls OnNavigatedTo on the page
// uncovered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>
    {
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task<bool> GoBackAsync(NavigationParameters parameters = null);
    }

    public class PageNavigationService : INavigationService
    {
        readonly Container _container;

        public PageNavigationService(Container container, Page page)
        {
            _container = container;
            Page = page;
        }

        /// <summary>The page this service navigates from; null for the application's own service.</summary>
        public Page Page { get; }

        public async Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            parameters = parameters ?? new NavigationParameters();
            var left = Shown(Application.Current.MainPage);
            var host = Page ?? Application.Current.MainPage;
            var pages = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(_container.CreatePage).ToList();
            foreach (var navigation in pages.OfType<NavigationPage>())
                navigation.Popped += (s, e) => Notify(navigation, new NavigationParameters(), false);
            // Built from the last page up: a MasterDetailPage gets its Detail before it is placed.
            for (int i = pages.Count - 1; i > 0; i--) await Place(pages[i - 1], pages[i], false, animated);
            if (name.StartsWith("/") || host == null) Application.Current.MainPage = pages[0];
            else await Place(host, pages[0], useModalNavigation == true, animated);
            Notify(left, parameters, true);
            Notify(pages[0], parameters, false);
        }

        public async Task<bool> GoBackAsync(NavigationParameters parameters = null)
        {
            var app = Application.Current.MainPage;
            if (app.Navigation.ModalStack.Count > 0)
            {
                var left = await app.Navigation.PopModalAsync();
                Notify(left, parameters ?? new NavigationParameters(), true);
                Notify(app, parameters ?? new NavigationParameters(), false);
                return true;
            }
            if (!(Holder(Page ?? app) is NavigationPage holder) || holder.StackDepth < 2) return false;
            Notify(holder.CurrentPage, parameters ?? new NavigationParameters(), true);
            await holder.PopAsync();
            return true;
        }

        static async Task Place(Page host, Page page, bool modal, bool animated)
        {
            if (host is MasterDetailPage master)
            {
                master.Detail = page;
                master.IsPresented = false;
            }
            else if (Holder(host) is NavigationPage holder && !modal)
                await holder.PushAsync(page, animated);
            else
                await Application.Current.MainPage.Navigation.PushModalAsync(page, animated);
        }

        /// <summary>The NavigationPage that holds the page, or the page itself when it is one.</summary>
        static Element Holder(Element page)
        {
            while (page != null && !(page is NavigationPage)) page = page.Parent;
            return page;
        }

        /// <summary>The page on screen inside the given one.</summary>
        static Page Shown(Page page)
        {
            return page is NavigationPage navigation ? Shown(navigation.CurrentPage) : page is MasterDetailPage master ? Shown(master.Detail) : page;
        }

        /// <summary>Tells the page, its view model and the page it shows (a Detail, a current page).</summary>
        static void Notify(Page page, NavigationParameters parameters, bool from)
        {
            if (page == null) return;
            foreach (var target in new object[] { page, page.BindingContext })
            {
                if (!(target is INavigationAware aware)) continue;
                if (from) aware.OnNavigatedFrom(parameters);
                else aware.OnNavigatedTo(parameters);
            }
            if (page is MasterDetailPage master) Notify(master.Detail, parameters, from);
            if (page is NavigationPage navigation) Notify(navigation.CurrentPage, parameters, from);
        }
    }
}
