// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xamarin.Forms
{
    // The choices are Items (strings added by code) or, when set, ItemsSource shown through
    // ItemDisplayBinding. SelectedIndex and SelectedItem follow each other; a change of either,
    // from code or from the user (a test sets one), raises SelectedIndexChanged once.
    public class Picker : View
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker));
        /// <summary>
        /// Xamarin.Forms watches an ItemsSource that raises CollectionChanged and refills its
        /// choices. This stub reads ItemsSource only when the property itself is set, so later adds
        /// or removes leave Items stale.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker),
            propertyChanged: (b, o, n) => ((Picker)b).OnItemsSourceChanged());
        /// <summary>
        /// Xamarin.Forms clamps SelectedIndex to the range from -1 to the last item. This stub
        /// stores any int, so with 3 items, SelectedIndex = 5 stays 5 and SelectedItem becomes
        /// null.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).OnSelectedIndexChanged());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).OnSelectedItemChanged());

        readonly ObservableCollection<string> _items = new ObservableCollection<string>();
        BindingBase _itemDisplayBinding;
        bool _fillingItems;
        bool _selectingItem;

        public Picker()
        {
            _items.CollectionChanged += (s, e) =>
            {
                if (!_fillingItems)
                    KeepSelectionInItems();
            };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Xamarin.Forms locks Items while ItemsSource is set, so changing it throws
        /// InvalidOperationException. Here Items can still be changed, though Count and ItemAt then
        /// read ItemsSource.
        /// </summary>
        public IList<string> Items => _items;

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        // Gives each item of ItemsSource its text in Items.
        public BindingBase ItemDisplayBinding
        {
            get => _itemDisplayBinding;
            set
            {
                _itemDisplayBinding = value;
                FillItems();
            }
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public event EventHandler SelectedIndexChanged;

        int Count => ItemsSource?.Count ?? _items.Count;

        object ItemAt(int index)
        {
            if (index < 0 || index >= Count)
                return null;
            return ItemsSource != null ? ItemsSource[index] : _items[index];
        }

        int IndexOf(object item)
        {
            if (item == null)
                return -1;
            return ItemsSource != null ? ItemsSource.IndexOf(item) : _items.IndexOf(item as string);
        }

        void OnSelectedIndexChanged()
        {
            // The item follows the index, unless the index is following the item.
            if (!_selectingItem)
                SelectedItem = ItemAt(SelectedIndex);
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void OnSelectedItemChanged()
        {
            // An item that is not (yet) a choice stays selected with no index.
            _selectingItem = true;
            try
            {
                SelectedIndex = IndexOf(SelectedItem);
            }
            finally
            {
                _selectingItem = false;
            }
        }

        void OnItemsSourceChanged()
        {
            FillItems();
            // The selected item stays selected if the new choices hold it; else nothing is.
            var index = IndexOf(SelectedItem);
            if (index < 0 && SelectedItem != null)
                SelectedItem = null;
            else
                SelectedIndex = index;
        }

        void KeepSelectionInItems()
        {
            var index = Math.Min(SelectedIndex, Count - 1);
            if (index != SelectedIndex)
                SelectedIndex = index;
            else if (index >= 0)
                SelectedItem = ItemAt(index);
        }

        void FillItems()
        {
            if (ItemsSource == null)
                return;
            _fillingItems = true;
            try
            {
                _items.Clear();
                foreach (var item in ItemsSource.Cast<object>())
                    _items.Add(DisplayText(item));
            }
            finally
            {
                _fillingItems = false;
            }
        }

        string DisplayText(object item)
        {
            if (_itemDisplayBinding == null || item == null)
                return item?.ToString();
            var probe = new DisplayProbe { BindingContext = item };
            probe.SetBinding(DisplayProbe.TextProperty, _itemDisplayBinding);
            var text = (string)probe.GetValue(DisplayProbe.TextProperty);
            probe.RemoveBinding(DisplayProbe.TextProperty);
            return text;
        }

        // Reads one item's display text through ItemDisplayBinding.
        sealed class DisplayProbe : BindableObject
        {
            public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(DisplayProbe));
        }
    }
}
