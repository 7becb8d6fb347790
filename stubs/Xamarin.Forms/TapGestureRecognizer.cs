// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    // Added to a view's GestureRecognizers it becomes that view's logical child, so Parent is the view.
    public class TapGestureRecognizer : Element, IGestureRecognizer
    {
        /// <summary>
        /// No Command or CommandParameter here, unlike Xamarin.Forms.
        /// </summary>
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

        public int NumberOfTapsRequired
        {
            get => (int)GetValue(NumberOfTapsRequiredProperty);
            set => SetValue(NumberOfTapsRequiredProperty, value);
        }

        // The sender is the view tapped, as the pages expect (they read its BindingContext).
        public event EventHandler Tapped;

        // Stand-in: the user taps the view this recognizer is attached to; a hidden or disabled
        // view does nothing, as on a phone.
        public void SendTapped()
        {
            var view = Parent as View;
            if (UserInput.CanReach(view))
                Tapped?.Invoke(view, EventArgs.Empty);
        }
    }
}
