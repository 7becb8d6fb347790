// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Common
{
    public class RadGradientStop
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }
}
