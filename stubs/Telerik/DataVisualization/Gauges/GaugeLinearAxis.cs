// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataVisualization.Gauges
{
    public class GaugeLinearAxis
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Step { get; set; }
        public double TickLength { get; set; }
        public Color TextColor { get; set; }
        public double StrokeThickness { get; set; }
    }
}
