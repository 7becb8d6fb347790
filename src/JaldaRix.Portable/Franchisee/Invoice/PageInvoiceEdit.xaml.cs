/*
 * Shows one resident's invoice header for adding or editing, and lists its detail lines. The
 * constructor stores the caller's ids and resident data, fills the header labels and starts
 * LoadData without waiting for it. LoadData fetches the invoice record and the invoice levels off
 * the UI thread, fills the form, then loads the detail list, which OnAppearing also reloads on
 * every appearance. Saving, downloading and the detail handlers use the _invoice that LoadData
 * fetched, which replaces the one passed to the constructor. Detail pages and the PDF viewer are
 * pushed on the master-detail page's Detail navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace JaldaRix.Portable.Franchisee.Invoice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageInvoiceEdit : ContentPage
    {
        /// <summary>
        /// One service instance serves every fetch, save, delete and download on this page.
        /// </summary>
        InvoiceDataService _invoiceDataService = new InvoiceDataService();

        /// <summary>
        /// Starts as the constructor argument and is overwritten with the fetched InvoiceId, which
        /// save, delete and the detail list then use.
        /// </summary>
        private int _invoiceId;
        private int _residentId;
        private int _facilityId;
        private int _userId;
        /// <summary>
        /// Set only from the fetched invoice and sent back unchanged on save.
        /// </summary>
        private int _facilityResidentId;
        private Core.Model.Invoice _invoice;
        private string _residentName;
        
        /// <summary>
        /// Birth date, age and resident name are stored so they can be passed on to
        /// PageInvoiceDetailAddEdit.
        /// </summary>
        private string _strBirthDate;

        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;

        public PageInvoiceEdit(int invoiceId, int facilityId, int residentId, int userId, string strBirthDate,
            int age,
            string strAdmittedDate, string publicImagePath, string residentName, Core.Model.Invoice invoice)
        {
            InitializeComponent();
            
            _residentName = residentName;
            _invoiceId = invoiceId;
            _userId = userId;
            _invoice = invoice;

            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            _residentId = residentId;
            _facilityId = facilityId;

            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;

            _publicImagePath = publicImagePath;

            // LoadData is async void, so the constructor returns before the form is filled.
            LoadData();
        }

        /// <summary>
        /// Also runs after returning from a detail page, so added or edited lines appear; a first
        /// call can run before LoadData has updated _invoiceId.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            LoadInvoiceDetails();
        }

        async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            
            // Task.Run keeps the synchronous service call off the UI thread.
            _invoice = await Task.Run(() =>
                _invoiceDataService.GetAddEditByFacilityIdAndResidentId(_invoiceId, _facilityId, _residentId, _userId));

            _facilityResidentId = _invoice.FacilityResidentId;

            _invoiceId = _invoice.InvoiceId;
            TxtInvoiceNo.Text = _invoice.InvoiceNumber;
            TxtBillStreetAdd.Text = _invoice.BillStreetAddress;
            TxtBillCity.Text = _invoice.BillCity;
            TxtBillState.Text = _invoice.BillCountry;
            TxtBillEmail.Text = _invoice.BillEmailAddress;
            DtpInvoiceDate.Date = _invoice.InvoiceDate;
            DtpDueDate.Date = _invoice.DueDate;
            TxtTerms.Text = _invoice.Terms;
            TxtBalance.Text = _invoice.StrBalanceDue;
            TxtBillingFacilityName.Text = _invoice.BillingFacilityName;
            TxtRemarks.Text = _invoice.UpdateRemarks;
            // These fields are display-only, but their text is still copied into the saved
            // invoice.
            TxtInvoiceNo.IsEnabled = false;
            TxtBalance.IsEnabled = false;
            TxtBillStreetAdd.IsEnabled = false;
            TxtBillState.IsEnabled = false;
            TxtBillCity.IsEnabled = false;
            TxtBillEmail.IsEnabled = false;

            TxtCommunityCareAgency.Text = _invoice.CommunityCareAgency;

            // When IsDeleted is true the page works in Add mode: title and button read Add, and
            // download and delete are hidden.
            if (_invoice.IsDeleted)
            {
                Title = "Add Invoice";
                BtnUpdate.Text = "Add";
                imgDownload.IsVisible = false;
                BtnDelete.IsVisible = false;
            }
            else
            {
                Title = "Update Invoice";
                BtnUpdate.Text = "Update";
            }

            var invoiceLevels = await Task.Run(() => _invoiceDataService.GetAllInvoiceLevel());
            
            ddlInvoice.ItemsSource = invoiceLevels;
            ddlInvoice.ItemDisplayBinding =  new Binding("LevelName");

            if (_invoice.InvoiceLevelId.HasValue)
            {
                // SingleOrDefault leaves the picker empty when no level matches and throws if more
                // than one matches.
                ddlInvoice.SelectedItem = invoiceLevels.SingleOrDefault(i => i.InvoiceLevelId == _invoice.InvoiceLevelId); 
            }

            
            // Runs again here so the list uses the fetched invoice id.
            LoadInvoiceDetails();
            BusyIndicator.IsBusy = false;
        }

        public async void LoadInvoiceDetails()
        {
            BusyIndicator.IsBusy = true;
            var invoiceDetails = await Task.Run(() => _invoiceDataService.GetAllInvoiceDetails(_invoiceId));
            lblNoData.IsVisible = invoiceDetails.Count == 0;
            listView.ItemsSource = invoiceDetails;
            // Height grows with the row count, e.g. 3 details give 450 and none gives 0.
            listView.HeightRequest = invoiceDetails.Count * 150;

            BusyIndicator.IsBusy = false;
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;
            // A new Invoice is built from the form rather than editing _invoice; creation fields
            // and bill-switch flags are copied from the loaded record, and UpdatedById comes from
            // the application's stored "UserId" rather than _userId.
            var invoice = new Core.Model.Invoice
            {
                CommunityCareAgency = TxtCommunityCareAgency.Text,
                InvoiceLevelId = ddlInvoice.SelectedItem == null ? (int?)null : ((InvoiceLevel)ddlInvoice.SelectedItem).InvoiceLevelId,
                InvoiceNumber = TxtInvoiceNo.Text,
                BillStreetAddress = TxtBillStreetAdd.Text,
                BillCity = TxtBillCity.Text,
                BillCountry = TxtBillState.Text,
                BillEmailAddress = TxtBillEmail.Text,
                InvoiceDate = DtpInvoiceDate.Date,
                DueDate = DtpDueDate.Date,
                Terms = TxtTerms.Text,
                BalanceDue = Convert.ToDecimal(TxtBalance.Text),
                BillingFacilityName = TxtBillingFacilityName.Text,
                InvoiceId = _invoiceId,
                FacilityResidentId = this._facilityResidentId,
                IsBillSwitch = _invoice.IsBillSwitch,
                IsBillSwitchContact2 = _invoice.IsBillSwitchContact2,
                CreatedDate = _invoice.CreatedDate,
                CreatedById = _invoice.CreatedById,
                FacilityId =  _invoice.FacilityId,
                UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]),
                UpdateRemarks = TxtRemarks.Text
            };

            // The service returns a string; any character means failure and the string is shown as
            // the error text, an empty string means success.
            var result = await _invoiceDataService.PostAddEditInvoice(invoice);

            if (result.Any())
            {
                await DisplayAlert("Error saving invoice", result, "Ok");
            }
            else
            {
                await DisplayAlert("Success!", "Invoice saved","Ok" );
                // The busy flag is only cleared after the page has already been popped.
                await Navigation.PopAsync();
            }
            BusyIndicator.IsBusy = false;
        }

        private async void imgDownload_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;

            // A null result shows an alert and clears the busy flag before returning early.
            var result = await Task.Run(() => _invoiceDataService.GetDownloadInvoice(_invoice.InvoiceId));

            if (result == null)
            {
                await DisplayAlert("", "error downloading file", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            // Pushes onto the master-detail page's Detail stack, not this page's own Navigation.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PDFViewer(result));

            BusyIndicator.IsBusy = false;
        }

        private async void BtnDelete_OnClicked(object sender, EventArgs e)
        {
            var answer = await DisplayAlert("", "delete invoice?", "Yes", "No");
            if (answer)
            {
                BusyIndicator.IsBusy = true;
                // The delete call's outcome is not checked; the page is popped once it completes.
                await _invoiceDataService.DeleteInvoice(_invoiceId, Convert.ToInt32(Application.Current.Properties["UserId"]));
                BusyIndicator.IsBusy = false;
                await Navigation.PopAsync();
            }
        }

        private void RefreshRequested(object sender, Telerik.XamarinForms.DataControls.ListView.PullToRefreshRequestedEventArgs e)
        {
        }

        private async void imgAddInvoice_OnClicked(object sender, EventArgs e)
        {
            // A new detail is seeded with this invoice's number and id, with the activity id set
            // to 1 as in the tap handler.
            var param = new InvoiceDetail
            {
                InvoiceNo = _invoice.InvoiceNumber,
                InvoiceId = _invoice.InvoiceId,
                InvoiceActivityId = 1
            };
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageInvoiceDetailAddEdit(param, _strBirthDate, _age, _residentName));
        }

        private async void ListView_ItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            // The tapped object is the list's own item, so setting InvoiceNo and InvoiceActivityId
            // changes it in place before it is passed on.
            var invoiceDetail = e.Item as InvoiceDetail;
            invoiceDetail.InvoiceNo = _invoice.InvoiceNumber;
            invoiceDetail.InvoiceActivityId = 1;
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageInvoiceDetailAddEdit(invoiceDetail, _strBirthDate, _age, _residentName));
        }
    }
}
