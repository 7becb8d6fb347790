// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class BorderStyle
    {
        public Color BorderColor { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness CornerRadius { get; set; }
    }
}
