/*
 * Parses the page's XAML once into a spare ContentPage, caches its list view's item template
 * statically, and builds a new view from it per call.
 */
using JaldaRix.Core.Model;
using Telerik.XamarinForms.DataControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.Invoice
{
	public partial class PageInvoiceEdit : ContentPage
	{
        // Builds a detail line from the item template of PageInvoiceEdit.xaml.
        private sealed class ListItemTemplateLoader
        {
            private static DataTemplate _itemTemplate;

            public object[] parentValues;
            public object root;

            public object LoadDataTemplate()
            {
                if (_itemTemplate == null)
                {
                    // The XAML's root content must be a RadListView, or the cast below throws.
                    var page = new ContentPage().LoadFromXaml(typeof(PageInvoiceEdit));
                    _itemTemplate = ((RadListView)page.Content).ItemTemplate;
                }
                return _itemTemplate.CreateContent();
            }
        }
    }
}
