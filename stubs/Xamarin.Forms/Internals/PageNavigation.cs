// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms.Internals
{
    // A page's Navigation: the stack of the nearest NavigationPage it stands in; modal pages on the application.
    sealed class PageNavigation : INavigation
    {
        readonly Page _page;

        public PageNavigation(Page page)
        {
            _page = page;
        }

        NavigationPage Host
        {
            get
            {
                for (Element element = _page; element != null; element = element.Parent)
                    if (element is NavigationPage navigationPage)
                        return navigationPage;
                return null;
            }
        }

        NavigationPage RequiredHost =>
            Host ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        public IReadOnlyList<Page> NavigationStack => Host?.Stack ?? new List<Page>();

        public IReadOnlyList<Page> ModalStack => Application.Current.ModalPages;

        public Task PushAsync(Page page) => RequiredHost.Push(page);

        /// <summary>
        /// The animated flag is ignored here, and in the other overloads that take it; in
        /// Xamarin.Forms it chooses whether the transition is animated.
        /// </summary>
        public Task PushAsync(Page page, bool animated) => RequiredHost.Push(page);

        public Task<Page> PopAsync() => RequiredHost.Pop();

        public Task<Page> PopAsync(bool animated) => RequiredHost.Pop();

        public Task PopToRootAsync() => RequiredHost.PopToRoot();

        public Task PushModalAsync(Page page) => Application.Current.PushModal(page);

        public Task<Page> PopModalAsync() => Application.Current.PopModal();

        public Task<Page> PopModalAsync(bool animated) => Application.Current.PopModal();

        public void RemovePage(Page page) => RequiredHost.Remove(page);
    }
}
