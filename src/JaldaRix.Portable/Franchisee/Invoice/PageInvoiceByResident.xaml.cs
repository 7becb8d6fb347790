/*
 * Shows one resident's invoices in a pull-to-refresh list and opens the invoice edit page from it.
 * The constructor fills the header labels and stores the resident details. Each time the page
 * appears, or the user pulls to refresh, LoadData fetches the invoices for the facility and
 * resident pair. Tapping an invoice or the add button pushes PageInvoiceEdit onto the
 * master-detail navigation stack with the stored details.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.Invoice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageInvoiceByResident : ContentPage
    {
        private InvoiceDataService _invoiceDataService = new InvoiceDataService();
        private int _residentId;
        private int _facilityId;
        private int _userId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;

        public PageInvoiceByResident(int facilityId, int residentId, string strBirthDate, int age,
            string strAdmittedDate, string publicImagePath, string residentName)
        {
            InitializeComponent();
            _residentName = residentName;
            // "UserId" must already be in the application properties, because the dictionary
            // indexer throws if the key is missing.
            _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);

            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            // These values are stored only so they can be passed on to PageInvoiceEdit.
            _residentId = residentId;
            _facilityId = facilityId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }

        private async Task LoadData()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                // Task.Run moves the synchronous service call off the UI thread.
                var lstInvoice = await Task.Run(() =>
                {
                    return _invoiceDataService.GetAllInvoiceByFacilityIdAndResidentId(_facilityId, _residentId);
                });
                // A null result replaces the whole main page with Login.
                if (lstInvoice == null)
                    Application.Current.MainPage = new Login();
                listView.ItemsSource = lstInvoice;
                lblNoData.IsVisible = false;
                // The no-data label shows only for a non-null, empty list.
                if (lstInvoice != null && lstInvoice.Count == 0)
                    lblNoData.IsVisible = true;
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            // The busy indicator is cleared both after success and after the caught failure.
            BusyIndicator.IsBusy = false;
        }

        private async void RefreshRequested(object sender, Telerik.XamarinForms.DataControls.ListView.PullToRefreshRequestedEventArgs e)
        {
            await LoadData();
            // Ends the pull-to-refresh animation once the reload has finished.
            listView.EndRefresh(false);
        }

        private async void ListView_ItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            JaldaRix.Core.Model.Invoice invoice = e.Item as JaldaRix.Core.Model.Invoice;
            // The main page is cast to MasterDetailPage, and the edit page is pushed onto its
            // Detail stack with the tapped invoice and its id.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageInvoiceEdit(invoice.InvoiceId,_facilityId, _residentId, _userId,_strBirthDate,_age, _strAdmittedDate,_publicImagePath,_residentName, invoice));
        }

        private async void imgAddAction_OnClicked(object sender, EventArgs e)
        {
            // An id of 0 and a new, empty Invoice open the edit page for creating an invoice.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageInvoiceEdit(0,_facilityId, _residentId, _userId,_strBirthDate,_age, _strAdmittedDate, _publicImagePath,_residentName, new JaldaRix.Core.Model.Invoice()));
        }
    }
}
