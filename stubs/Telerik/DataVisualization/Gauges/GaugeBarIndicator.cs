// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataVisualization.Gauges
{
    public class GaugeBarIndicator : Element
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(GaugeBarIndicator), 0d);

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// These plain properties only store what is set and draw nothing, and only Value is
        /// bindable here, whereas Telerik's indicator uses them to draw its bar.
        /// </summary>
        public double StartThickness { get; set; }
        public double EndThickness { get; set; }
        public Color Fill { get; set; }
        public GaugePosition Position { get; set; }
        public GaugeBarIndicatorCap StartCap { get; set; }
        public GaugeBarIndicatorCap EndCap { get; set; }
        public bool IsOffsetRelative { get; set; }
        public IList<RadGradientStop> GradientStops { get; } = new List<RadGradientStop>();
    }

    public enum GaugePosition
    {
        Start,
        End
    }

    public enum GaugeBarIndicatorCap
    {
        Flat,
        Oval
    }
}
