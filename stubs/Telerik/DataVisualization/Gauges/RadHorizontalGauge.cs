// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataVisualization.Gauges
{
    // The indicators are logical children, so their bound Value reads the gauge's BindingContext.
    public class RadHorizontalGauge : View
    {
        public RadHorizontalGauge()
        {
            Indicators = LogicalChild.Collection<GaugeBarIndicator>(this);
        }

        public GaugeLinearAxis Axis { get; set; }
        public IList<GaugeBarIndicator> Indicators { get; }
    }
}
