using JaldaRix.Core.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.Invoice
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageInvoiceEdit : ContentPage
	{
		public PageInvoiceEdit ()
		{
            InitializeComponent();
		}
    }
}
