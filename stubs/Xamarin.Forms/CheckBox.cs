// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;

namespace Xamarin.Forms
{
    public class CheckBox : View
    {
        // CheckedChanged comes from the changed callback, so a two-way source already holds the value.
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs((bool)n)));

        // Ticked by the user (a test sets it); raises CheckedChanged only when the value changes.
        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
    }
}
