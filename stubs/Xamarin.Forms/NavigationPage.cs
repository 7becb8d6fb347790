// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty =
            BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);

        readonly List<Page> _stack = new List<Page>();

        public NavigationPage()
        {
        }

        public NavigationPage(Page root)
        {
            _stack.Add(root);
            AddLogicalChild(root);
        }

        public Color BarBackgroundColor
        {
            get => (Color)GetValue(BarBackgroundColorProperty);
            set => SetValue(BarBackgroundColorProperty, value);
        }

        public Color BarTextColor
        {
            get => (Color)GetValue(BarTextColorProperty);
            set => SetValue(BarTextColorProperty, value);
        }

        public Page CurrentPage => _stack.LastOrDefault();

        public Page RootPage => _stack.FirstOrDefault();

        internal IReadOnlyList<Page> Stack => _stack.ToList();

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);

        internal Task Push(Page page)
        {
            var previous = CurrentPage;
            if (IsShown)
                previous?.SendDisappearing();
            _stack.Add(page);
            AddLogicalChild(page);
            if (IsShown)
                page.SendAppearing();
            return Task.CompletedTask;
        }

        internal Task<Page> Pop()
        {
            if (_stack.Count <= 1)
                return Task.FromResult<Page>(null);
            var page = CurrentPage;
            page.SendDisappearing();
            _stack.Remove(page);
            RemoveLogicalChild(page);
            if (IsShown)
                CurrentPage.SendAppearing();
            return Task.FromResult(page);
        }

        internal Task PopToRoot()
        {
            while (_stack.Count > 1)
            {
                var page = CurrentPage;
                page.SendDisappearing();
                _stack.Remove(page);
                RemoveLogicalChild(page);
            }
            if (IsShown)
                CurrentPage.SendAppearing();
            return Task.CompletedTask;
        }

        internal void Remove(Page page)
        {
            // Xamarin.Forms throws InvalidOperationException when the page to remove is the root
            // and also the current page. Here Pop sees a single page and leaves the stack
            // unchanged.
            if (page == CurrentPage)
            {
                Pop();
                return;
            }
            _stack.Remove(page);
            RemoveLogicalChild(page);
        }

        internal override void SendAppearing()
        {
            base.SendAppearing();
            CurrentPage?.SendAppearing();
        }

        internal override void SendDisappearing()
        {
            CurrentPage?.SendDisappearing();
            base.SendDisappearing();
        }
    }
}
