// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    // A popup is attached to an element (RadPopup.Popup) and becomes its logical child; IsOpen says whether it shows.
    [ContentProperty(nameof(Content))]
    public class RadPopup : Element
    {
        public static readonly BindableProperty PopupProperty = BindableProperty.CreateAttached("Popup", typeof(RadPopup), typeof(RadPopup),
            propertyChanged: LogicalChild.Replace);

        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(RadPopup), false);
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(RadPopup),
            propertyChanged: LogicalChild.Replace);

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsModal { get; set; }
        public PlacementMode Placement { get; set; }
        public Color OutsideBackgroundColor { get; set; }
    }
}
