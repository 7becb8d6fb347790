// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        // The device's store of the app's properties: it outlives one run of the app, as on a phone.
        static readonly Dictionary<string, object> s_properties = new Dictionary<string, object>();

        readonly List<Page> _modalPages = new List<Page>();
        Page _mainPage;
        ResourceDictionary _resources;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        public IDictionary<string, object> Properties => s_properties;

        public ResourceDictionary Resources
        {
            get => _resources ?? (_resources = new ResourceDictionary());
            set => _resources = value;
        }

        public Page MainPage
        {
            get => _mainPage;
            set
            {
                // This stub accepts a null value and clears the main page with it, unlike
                // Xamarin.Forms, whose MainPage setter throws ArgumentNullException for null.
                if (ReferenceEquals(_mainPage, value))
                    return;
                var old = _mainPage;
                old?.SendDisappearing();
                RemoveLogicalChild(old);
                _mainPage = value;
                AddLogicalChild(value);
                if (_modalPages.Count == 0)
                    value?.SendAppearing();
                OnPropertyChanged();
            }
        }

        internal IReadOnlyList<Page> ModalPages => _modalPages.ToList();

        // Called by the host (FormsAppCompatActivity.LoadApplication) once the app is loaded.
        public void SendStart() => OnStart();

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        internal Task PushModal(Page page)
        {
            (_modalPages.LastOrDefault() ?? _mainPage)?.SendDisappearing();
            _modalPages.Add(page);
            AddLogicalChild(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        internal Task<Page> PopModal()
        {
            if (_modalPages.Count == 0)
                throw new System.InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var page = _modalPages.Last();
            page.SendDisappearing();
            _modalPages.Remove(page);
            RemoveLogicalChild(page);
            (_modalPages.LastOrDefault() ?? _mainPage)?.SendAppearing();
            return Task.FromResult(page);
        }
    }
}
