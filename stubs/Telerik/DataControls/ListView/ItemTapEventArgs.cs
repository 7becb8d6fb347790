// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class ItemTapEventArgs : EventArgs
    {
        public ItemTapEventArgs(object item)
        {
            Item = item;
        }

        // The tapped item; DataItem is the same item.
        public object Item { get; }
        public object DataItem => Item;
    }
}
