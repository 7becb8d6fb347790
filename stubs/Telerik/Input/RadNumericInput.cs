// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    // Setting Value raises PropertyChanged("Value"), which the pages listen to.
    public class RadNumericInput : View
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double?), typeof(RadNumericInput),
            defaultBindingMode: BindingMode.TwoWay);

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string StringFormat { get; set; }
    }
}
