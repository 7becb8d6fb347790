/*
 * Shows the activities for the current facility on today's weekday, loading them when the page
 * appears and on pull-to-refresh. Both paths use one loader, which fills the header labels,
 * queries the service on a background thread, and then either binds the list or returns to the
 * login page when the service gives null.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacilityActivity : ContentPage
    {
        public Action<ContentPage> PushPage;

        FacilityDailyActivityDataService _service = new FacilityDailyActivityDataService();

        public FacilityActivity()
        {
            InitializeComponent();
        }

        private void RefreshDone(object sender, Telerik.XamarinForms.DataControls.ListView.PullToRefreshRequestedEventArgs e)
        {
            this.LoadActivities();
            this.listDone.EndRefresh(false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            this.LoadActivities();
        }


        private async void LoadActivities()
        {
            this.lblDate.Text = DateTime.Now.ToString("F");
            // Both "FacilityName" and "FacilityId" must already be in the application properties,
            // or the dictionary indexer throws.
            this.lblFacilityName.Text = Application.Current.Properties["FacilityName"].ToString();

            this.BusyIndicator.IsBusy = true;

            int facilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);
            // DayOfWeek counts Sunday as 0, so adding one gives 1 for Sunday through 7 for
            // Saturday; for example, Wednesday (3) becomes 4.
            int dayOfWeek = (int) DateTime.Now.DayOfWeek + 1;

            var result = await Task.Run(() => _service.GetAllByFacility(facilityId, dayOfWeek));

            if (result == null)
            {
                        // A null result replaces the whole main page with the login page and skips
                        // binding.
                        Application.Current.MainPage = new Login();
                        return;
            }

            this.listDone.ItemsSource = result;
            // The empty-state label shows only when the service returns an empty list.
            this.lblNoData.IsVisible = result.Count == 0;

            this.BusyIndicator.IsBusy = false;
        }
    }
}
