// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    // The tabs are logical children; the first tab added is selected, as on a phone.
    // Choosing a tab is setting SelectedItem, which raises PropertyChanged("SelectedItem").
    public class RadTabView : View
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadTabView),
            defaultBindingMode: BindingMode.TwoWay);

        public RadTabView()
        {
            Items = LogicalChild.Collection<TabViewItem>(this, () =>
            {
                if (SelectedItem == null && Items.Count > 0)
                    SelectedItem = Items[0];
            });
        }

        public IList<TabViewItem> Items { get; }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }
    }
}
