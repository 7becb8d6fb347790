/*
 * Lists the current user's facilities and lets them choose a default one. Loading runs the service
 * call on a worker thread, keyed by the "UserId" application property, with the busy indicator
 * shown throughout. Tapping a facility stores it in application properties, passes it to the
 * service, then opens the home page.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFacilities : ContentPage
    {
        FacilityDataService _service = new FacilityDataService();
        public PageFacilities()
        {
            InitializeComponent();
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                var items = await Task.Run(() => _service.GetAllByUser(Convert.ToInt32(Application.Current.Properties["UserId"])));
                if (items == null)
                {
                    // The login page replaces this page, but execution continues and the list is
                    // still bound to null.
                    Application.Current.MainPage = new Login();
                }

                listView.ItemsSource = items;
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;
        }

        private async void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            // LoadData returns void and cannot be awaited, so the pull-to-refresh indicator stops
            // while loading is still under way.
            LoadData();
            listView.EndRefresh(false);
        }

        private async void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
            BusyIndicator.IsBusy = true;
            lblLoading.Text = "Applying Changes....";
            try
            {
                var item = e.Item as Facility;
                // These properties are written before the service call, so they keep the tapped
                // facility even if that call fails.
                Application.Current.Properties["FacilityName"] = item.FacilityName;
                Application.Current.Properties["FacilityId"] = item.FacilityId;
                await Task.Run(() => _service.SetDefaultFacility(item.FacilityId, Convert.ToInt32(Application.Current.Properties["UserId"])));
                Application.Current.MainPage = new NavigationPage(new FrmHome());
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;

        }
    }
}
