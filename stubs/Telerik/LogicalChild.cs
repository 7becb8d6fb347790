// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Telerik.XamarinForms
{
    static class LogicalChild
    {
        // A propertyChanged callback: the new value takes the old one's place as a logical child of the owner.
        public static void Replace(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is Element owner)
            {
                owner.RemoveLogicalChild(oldValue as Element);
                owner.AddLogicalChild(newValue as Element);
            }
        }

        // A collection whose items are the owner's logical children while they are in it.
        public static IList<T> Collection<T>(Element owner, Action changed = null) where T : Element
        {
            var items = new ObservableCollection<T>();
            items.CollectionChanged += (s, e) =>
            {
                foreach (var item in e.OldItems ?? new List<T>())
                    owner.RemoveLogicalChild((Element)item);
                foreach (var item in e.NewItems ?? new List<T>())
                    owner.AddLogicalChild((Element)item);
                changed?.Invoke();
            };
            return items;
        }
    }
}
