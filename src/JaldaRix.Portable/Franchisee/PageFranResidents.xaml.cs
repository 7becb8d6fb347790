/*
 * Shows the active residents of the facility whose id is read from the application properties at
 * construction. The list loads on a background thread each time the page appears and again on
 * pull-to-refresh. Tapping a resident, or the add button, pushes a new page onto the detail
 * navigation of the master-detail main page.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class PageFranResidents : ContentPage {
        /// <summary>
        /// A host can set this callback; NavigateToPage invokes it only when it is set.
        /// </summary>
        public Action<ContentPage> PushPage;

        /// <summary>
        /// This is read once in the constructor, so later changes to the FacilityId property are
        /// not seen by reloads.
        /// </summary>
        public int _facilityId;

        FacilityResidentDataService _service = new FacilityResidentDataService ();

        public PageFranResidents () {
            InitializeComponent ();
            _facilityId = Convert.ToInt32 (Application.Current.Properties ["FacilityId"]);
        }

        protected override async void OnAppearing () {
            base.OnAppearing ();
            LoadData ();
        }

        protected override async void OnDisappearing () {
        }

        private async Task LoadData () {
            BusyIndicator.IsBusy = true;

            // UserId is read again from the application properties on every load.
            List<FacilityResident> list = await Task.Run (() => _service.GetAllActiveFacilityResidentByFacilityId (_facilityId, Convert.ToInt32 (Application.Current.Properties ["UserId"])));

            // A null result replaces the whole main page with the login page.
            if (list == null) {
                Application.Current.MainPage = new Login ();
            }

            listView.ItemsSource = list;
            // The label is hidden first and shown only for a non-null, empty list, so a null
            // result leaves it hidden.
            lblNoData.IsVisible = false;
            if (list != null && list.Count == 0) {
                lblNoData.IsVisible = true;
            }

            BusyIndicator.IsBusy = false;
        }

        private async void RefreshRequested (Object sender, PullToRefreshRequestedEventArgs e) {
            await LoadData ();
            // Called after the load completes, so the refresh indicator stays until the list is
            // replaced.
            listView.EndRefresh (false);
        }

        private void NavigateToPage (ContentPage page) {
            if (PushPage != null) {
                PushPage (page);
            }
        }

        private async void ListView_ItemTapped (object sender, ItemTapEventArgs e) {
            var selectedItem = e.Item as FacilityResident;
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync (
                new PageFranResidentView (selectedItem.FacilityResidentId,
                    selectedItem.StrBirthDate,
                    selectedItem.Age,
                    selectedItem.StrAdmittedDate,
                    selectedItem.PublicImagePath,
                    selectedItem.FullName));

        }

        private async void BtnAdd_OnClicked (object sender, EventArgs e) {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync (new ResidentProfile.PageResidentProfileAdd ());
        }
    }
}
