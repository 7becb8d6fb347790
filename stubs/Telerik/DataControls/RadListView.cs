// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    // Realizes its rows as on a phone: for each item of ItemsSource, the ItemTemplate's content (a
    // ListViewTemplateCell, whose View is its child) gets the item as BindingContext and becomes a logical
    // child, so a test can find and tap the controls inside a row. Rows are made again when ItemsSource
    // or ItemTemplate is set and when the collection changes.
    public class RadListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadListView),
            propertyChanged: (b, o, n) => ((RadListView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadListView),
            propertyChanged: (b, o, n) => ((RadListView)b).RealizeRows());
        readonly object _rowsLock = new object();

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadListView));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool IsPullToRefreshEnabled { get; set; }
        public bool IsLoadOnDemandEnabled { get; set; }
        public LoadOnDemandMode LoadOnDemandMode { get; set; }

        public event EventHandler<ItemTapEventArgs> ItemTapped;
        public event EventHandler<PullToRefreshRequestedEventArgs> RefreshRequested;

        // True from the user's pull until the app ends it: the refresh indicator shows meanwhile.
        public bool IsRefreshing { get; private set; }

        // Ends the pull-to-refresh the user started.
        public void EndRefresh()
        {
            IsRefreshing = false;
        }

        public void EndRefresh(bool shouldAnimate)
        {
            IsRefreshing = false;
        }

        // The user taps the row of an item: it becomes the SelectedItem, then ItemTapped is raised.
        public void SendItemTapped(object item)
        {
            SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTapEventArgs(item));
        }

        // The user pulls the list down to refresh it.
        public void SendRefreshRequested()
        {
            IsRefreshing = true;
            RefreshRequested?.Invoke(this, new PullToRefreshRequestedEventArgs());
        }

        // The user scrolls to the end of a list whose ItemsSource is a ListViewLoadOnDemandCollection and
        // IsLoadOnDemandEnabled: the collection loads its next page. True if a page came; false otherwise,
        // and always once the app's loader has said there is no more.
        public Task<bool> SendLoadMore()
        {
            if (IsLoadOnDemandEnabled && ItemsSource is ListViewLoadOnDemandCollection collection)
                return collection.LoadMoreAsync();
            return Task.FromResult(false);
        }

        void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNotifier)
                oldNotifier.CollectionChanged -= OnCollectionChanged;
            if (newSource is INotifyCollectionChanged newNotifier)
                newNotifier.CollectionChanged += OnCollectionChanged;
            RealizeRows();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => RealizeRows();

        // One at a time, as on a phone's single UI thread: the app's awaits resume on any thread here.
        void RealizeRows()
        {
            lock (_rowsLock)
            {
                foreach (var row in LogicalChildren.ToList())
                    RemoveLogicalChild(row);
                if (ItemsSource == null || ItemTemplate == null)
                    return;
                foreach (var item in ItemsSource.Cast<object>().ToList())
                {
                    if (ItemTemplate.CreateContent() is Element row)
                    {
                        row.BindingContext = item;
                        AddLogicalChild(row);
                    }
                }
            }
        }
    }
}
