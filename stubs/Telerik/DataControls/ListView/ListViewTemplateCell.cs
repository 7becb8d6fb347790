// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    // One row of a RadListView: its View is its logical child and inherits the row's item as BindingContext.
    [ContentProperty(nameof(View))]
    public class ListViewTemplateCell : Element
    {
        public static readonly BindableProperty ViewProperty = BindableProperty.Create(nameof(View), typeof(View), typeof(ListViewTemplateCell),
            propertyChanged: LogicalChild.Replace);

        public View View
        {
            get => (View)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }
    }
}
