// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xamarin.Forms
{
    [ContentProperty(nameof(Children))]
    public abstract class MultiPage<T> : Page where T : Page
    {
        T _currentPage;

        protected MultiPage()
        {
            var children = new ObservableCollection<T>();
            children.CollectionChanged += (s, e) =>
            {
                foreach (var page in e.OldItems?.Cast<T>() ?? Enumerable.Empty<T>())
                    RemoveLogicalChild(page);
                foreach (var page in e.NewItems?.Cast<T>() ?? Enumerable.Empty<T>())
                    AddLogicalChild(page);
                if (_currentPage == null || !Children.Contains(_currentPage))
                    CurrentPage = Children.FirstOrDefault();
            };
            Children = children;
        }

        public IList<T> Children { get; }

        // Setting it is the user choosing a tab: the tab that leaves disappears, the chosen one appears.
        public T CurrentPage
        {
            get => _currentPage;
            set
            {
                if (ReferenceEquals(_currentPage, value))
                    return;
                if (IsShown)
                    _currentPage?.SendDisappearing();
                _currentPage = value;
                if (IsShown)
                    _currentPage?.SendAppearing();
                OnPropertyChanged();
                CurrentPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CurrentPageChanged;

        internal override void SendAppearing()
        {
            base.SendAppearing();
            _currentPage?.SendAppearing();
        }

        internal override void SendDisappearing()
        {
            _currentPage?.SendDisappearing();
            base.SendDisappearing();
        }
    }

    /// <summary>
    /// The body is empty in this stub; the Xamarin.Forms TabbedPage adds BarBackgroundColor,
    /// BarTextColor, SelectedTabColor and UnselectedTabColor.
    /// </summary>
    public class TabbedPage : MultiPage<Page>
    {
    }
}
