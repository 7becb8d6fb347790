// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    // Makes one row (a Cell from ItemTemplate, its BindingContext the item) per item of ItemsSource;
    // the rows are its logical children.
    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView),
            propertyChanged: (b, o, n) => ((ListView)b).MakeRows());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView),
            propertyChanged: (b, o, n) => ((ListView)b).MakeRows());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);

        readonly List<Element> _rows = new List<Element>();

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

        // Raises ItemSelected whenever it changes.
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public int RowHeight
        {
            get => (int)GetValue(RowHeightProperty);
            set => SetValue(RowHeightProperty, value);
        }

        public SeparatorVisibility SeparatorVisibility
        {
            get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty);
            set => SetValue(SeparatorVisibilityProperty, value);
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        // Stand-in: the user taps the row of this item, which selects it (not in a hidden or disabled list).
        public void SendItemSelected(object item)
        {
            if (UserInput.CanReach(this))
                SelectedItem = item;
        }

        void OnSelectedItemChanged(object item)
        {
            var index = ItemsSource?.Cast<object>().ToList().IndexOf(item) ?? -1;
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
        }

        /// <summary>
        /// Rows are rebuilt only when ItemsSource or ItemTemplate is set. Unlike Xamarin.Forms,
        /// this stub does not watch an ObservableCollection, so items added to or removed from it
        /// later get no row and keep a stale one.
        /// </summary>
        void MakeRows()
        {
            foreach (var row in _rows)
                RemoveLogicalChild(row);
            _rows.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var row = (Element)ItemTemplate.CreateContent();
                row.BindingContext = item;
                _rows.Add(row);
                AddLogicalChild(row);
            }
        }
    }
}
