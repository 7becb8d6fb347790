/*
 * The page that lists one resident's discharge reports, each of which can be opened as a PDF. A
 * load runs at construction and on pull-to-refresh. Each load builds a new
 * FacilityResidentDischarge for the resident and fetches its first page on a worker thread. It
 * then wraps that page in a load-on-demand source that asks the same model for later pages.
 * _discharge holds the newest model, so a load overtaken by a refresh drops its result. A failed
 * fetch replaces the whole app page with Login.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using JaldaRix.Portable.ViewModel;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.Discharge
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DischargeList : ContentPage
    {
        private FacilityResidentDischargeDataService _service = new FacilityResidentDischargeDataService();

        private int _residentId;
        private FacilityResidentDischarge _discharge;

        public ListViewLoadOnDemandCollection Source { get; set; }

        public DischargeList(int facilityId, int residentId, string strBirthDate, int age,
            string strAdmittedDate, string publicImagePath, string residentName)
        {
            InitializeComponent();

            // residentName must not be null; ToUpper throws otherwise.
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            _residentId = residentId;

            LoadData();
        }

        // A fresh model each load: its first page is fetched here, the list asks it for each further page.
        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;

            var discharge = new FacilityResidentDischarge(_residentId);
            _discharge = discharge;

            List<FacilityResidentDischarge> reports;
            try
            {
                reports = await Task.Run(() => discharge.GetRefreshedData());
            }
            catch
            {
                // The service answered null (an error, e.g. an expired sign-in).
                Application.Current.MainPage = new Login();
                return;
            }

            if (discharge != _discharge)
            {
                // A later refresh has taken over.
                return;
            }

            Source = LoadOnDemand.Create(reports, discharge.GetData);
            listView.ItemsSource = Source;
            lblNoData.IsVisible = reports == null;
            listView.EndRefresh(false);

            BusyIndicator.IsBusy = false;
        }

        private void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            LoadData();
        }

        private async void Download_OnTapped(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;

            // Each download control's binding context must be the discharge id itself; any other
            // context makes this unboxing cast throw.
            var dischargeId = (int)((BindableObject)sender).BindingContext;

            // A null url is the failure case. It is reported to the user and clears the busy
            // indicator before returning.
            var url = await Task.Run(() => _service.GetDownload(dischargeId));

            if (url == null)
            {
                await DisplayAlert("", "error downloading file", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            // The viewer is pushed on this page's navigation stack, so going back returns to the
            // list.
            await Navigation.PushAsync(new PDFViewer(url));

            BusyIndicator.IsBusy = false;
        }
    }
}
