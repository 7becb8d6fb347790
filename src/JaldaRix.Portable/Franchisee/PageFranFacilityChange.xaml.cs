/*
 * Shows the facilities belonging to the signed-in user and lets them pick one as their default.
 * LoadData starts when the page is constructed and runs again on pull-to-refresh. Both loading and
 * selection read the user id from the app-wide Properties under "UserId". Tapping a facility
 * stores its name and id in those same properties, saves it as the default on the server, then
 * replaces the main page.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Threading.Tasks;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranFacilityChange : ContentPage
    {
        private FacilityDataService _service = new FacilityDataService();
        public PageFranFacilityChange()
        {
            InitializeComponent();
            LoadData();

        }

        private async Task LoadData()
        {
            BusyIndicator.IsBusy = true;

            try
            {
                // The service call runs on the thread pool so the UI keeps responding;
                // Convert.ToInt32 turns the stored property into the user id.
                var data = await Task.Run(() => _service.GetAllByUser(Convert.ToInt32(Application.Current.Properties["UserId"])));
                if (data == null)
                {
                    // A null result is handled by swapping the app's main page to Login.
                    Application.Current.MainPage = new Login();
                }
                listView.ItemsSource = data;
            }
            catch
            {
                // Any exception shows the same connection message, and the busy indicator is
                // cleared after either path.
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;
        }

        private async void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            await LoadData();
            // Because LoadData catches its own errors, this always ends the refresh animation.
            listView.EndRefresh(false);
        }

        private async void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
            BusyIndicator.IsBusy = true;
            lblLoading.Text = "Applying Changes....";

            try
            {
                Facility facility = e.Item as Facility;
                // These properties are written before the server call, so they keep the tapped
                // facility even if that call throws.
                Application.Current.Properties["FacilityName"] = facility.FacilityName;
                Application.Current.Properties["FacilityId"] = facility.FacilityId;
			
				
                await Task.Run(() => _service.SetDefaultFacility(facility.FacilityId, Convert.ToInt32(Application.Current.Properties["UserId"])));

                // Swapping MainPage only happens once the default facility has been saved.
                Application.Current.MainPage = new MstrPageFranchisee();
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;

        }
    }
}
