/*
 * Shows the active residents of the facility saved in Application.Current.Properties, loading them
 * off the UI thread through FacilityResidentDataService for the stored user. The constructor reads
 * the facility name and id, then starts a load, and pull-to-refresh repeats that load. A null
 * result replaces the main page with Login. Tapping a resident or the facility header builds a
 * page and passes it to the PushPage callback, which the host must set for navigation to happen.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Residents : ContentPage
    {
        /// <summary>
        /// Set by the hosting code; while it is null, taps build a page that is never shown.
        /// </summary>
        public Action<ContentPage> PushPage;
        FacilityResidentDataService _service = new FacilityResidentDataService();
        public int _facilityId;

        public Residents()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, true);

            lblFacility.Text = Application.Current.Properties["FacilityName"].ToString().ToUpper();

            // Caps the label at 60 characters plus an ellipsis, so a 75-character name keeps only
            // its first 60.
            if (lblFacility.Text.Length > 60)
            {
                lblFacility.Text = lblFacility.Text.Substring(0, 60) + "...";
            }

            _facilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);

            // Not awaited, so the constructor returns while the load runs; load errors appear as
            // the alert in LoadData.
            LoadData();
            Title = "Renvivo";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override async void OnDisappearing()
        {

        }

        private async Task LoadData()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                List<FacilityResident> residents = await Task.Run(() => _service.GetAllActiveFacilityResidentByFacilityId(_facilityId,
                                                                            Convert.ToInt32(Application.Current.Properties["UserId"])));
                // Execution continues after switching to Login, so the list is then bound to null.
                if (residents == null)
                {
                    Application.Current.MainPage = new Login();
                }

                listView.ItemsSource = residents;

                lblNoData.IsVisible = false;
                // Only an empty, non-null list shows the no-data label.
                if (residents != null && residents.Count == 0)
                {
                    lblNoData.IsVisible = true;
                }
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }

            // Reached after both success and the error alert, so the indicator is cleared either
            // way.
            BusyIndicator.IsBusy = false;
        }

        private async void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            await LoadData();
            // Ends the refresh animation only after the reload, including any alert, has finished.
            listView.EndRefresh(false);
        }

        private void NavigateToPage(ContentPage page)
        {
            if (PushPage != null)
            {
                PushPage(page);
            }
        }

        private async void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
            var residentClicked = e.Item as FacilityResident;
            NavigateToPage(new ResidentProfile(residentClicked.FacilityResidentId,
                                               residentClicked.StrBirthDate,
                                               residentClicked.Age,
                                               residentClicked.StrAdmittedDate,
                                               residentClicked.PublicImagePath,
                                               residentClicked.FullName));
        }

        async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            NavigateToPage(new PageFacilities());
        }
    }
}
