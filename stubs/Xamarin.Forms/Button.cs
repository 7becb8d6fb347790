// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// In this stub a click only raises Clicked through SendClicked and runs no Command, unlike
    /// Xamarin.Forms, whose Button also executes its bound Command.
    /// </summary>
    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Button), -1d);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Button), FontAttributes.None);
        public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(nameof(BorderRadius), typeof(int), typeof(Button), -1);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public int BorderRadius
        {
            get => (int)GetValue(BorderRadiusProperty);
            set => SetValue(BorderRadiusProperty, value);
        }

        public event EventHandler Clicked;

        // Stand-in: the user clicks the button; a hidden or disabled one does nothing, as on a phone.
        public void SendClicked()
        {
            if (UserInput.CanReach(this))
                Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
