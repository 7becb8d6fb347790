// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System.Collections;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    /// <summary>
    /// Placeholder and DisplayMemberPath are plain properties in this stub, unlike Telerik's
    /// RadListPicker, where they are bindable.
    /// </summary>
    public class RadListPicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadListPicker));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadListPicker),
            defaultBindingMode: BindingMode.TwoWay);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string Placeholder { get; set; }
        public Style DisplayLabelStyle { get; set; }
        public string DisplayMemberPath { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public PickerPopupSelectorSettings SelectorSettings { get; set; }
    }
}
