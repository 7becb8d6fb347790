// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadButton : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RadButton));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor { get; set; }
        public double FontSize { get; set; }
        public int BorderRadius { get; set; }
        public int CornerRadius { get; set; }

        public event EventHandler Clicked;

        // The user taps the button; a disabled button does nothing, as on a phone.
        public void SendClicked()
        {
            if (IsEnabled)
                Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
