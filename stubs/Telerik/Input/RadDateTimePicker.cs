// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    // Date is what the user picked (null until then); the rest only shapes the spinner.
    public class RadDateTimePicker : View
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(RadDateTimePicker),
            defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty DefaultHighlightedDateProperty = BindableProperty.Create(nameof(DefaultHighlightedDate), typeof(DateTime?), typeof(RadDateTimePicker));

        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public DateTime? DefaultHighlightedDate
        {
            get => (DateTime?)GetValue(DefaultHighlightedDateProperty);
            set => SetValue(DefaultHighlightedDateProperty, value);
        }

        public DateTime? MinimumDate { get; set; }
        public Style DisplayLabelStyle { get; set; }
        public string Placeholder { get; set; }
        public string SpinnerFormat { get; set; }
        public string DisplayStringFormat { get; set; }
        public bool AreSpinnerHeadersVisible { get; set; }
    }
}
