/*
 * Shows the residents of one facility in a list, with pull-to-refresh, a busy indicator and a
 * no-data label. The facility comes from application properties when the page is built, and the
 * list reloads each time the page appears. A background service call fetches the residents using
 * that facility and the current user. Tapping a resident or the add button pushes a new page onto
 * the detail stack of the main master-detail page.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranResidentsInactive
    {
        public Action<ContentPage> PushPage;
        private FacilityResidentDataService _service = new FacilityResidentDataService();
        public int _facilityId;

        public PageFranResidentsInactive()
        {
            InitializeComponent();

            // Read once here, so each later reload queries the same facility.
            _facilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);

        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
            
        }

        protected override async void OnDisappearing()
        {
            
         }

        private async Task LoadData()
        {
            BusyIndicator.IsBusy = true; 

            // Runs the service call off the UI thread; UserId is re-read on every load.
            var residentsDB = await Task.Run(() => { return _service.GetAllFacilityResidentByFacilityId(_facilityId,Convert.ToInt32(Application.Current.Properties["UserId"])); });
            
            // A null result replaces the whole main page with Login.
            if (residentsDB == null)
            {
                Application.Current.MainPage = new Login();
            }
            
            listView.ItemsSource = residentsDB;

            // Hidden first, so a reload that returns rows clears an earlier empty state.
            lblNoData.IsVisible = false;
            if (residentsDB != null && residentsDB.Count == 0)
            {
                lblNoData.IsVisible = true;
            }

            BusyIndicator.IsBusy = false;
        }

        private async void RefreshRequested(object sender,
            PullToRefreshRequestedEventArgs e)
        {
               await LoadData();

            // Called only after the reload completes, so the refresh spinner stops once the new
            // data is shown.
            listView.EndRefresh(false);
        }

        private void NavigateToPage(ContentPage page)
        {
            PushPage?.Invoke(page);
        }

        private async void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
            var tappedFacilityResident = e.Item as FacilityResident;

            // The resident's fields are passed to the view page's constructor as separate values.
            await (App.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageFranResidentView(tappedFacilityResident.FacilityResidentId, tappedFacilityResident.StrBirthDate, tappedFacilityResident.Age, tappedFacilityResident.StrAdmittedDate,tappedFacilityResident.PublicImagePath,tappedFacilityResident.FullName));
        }

        private async void BtnAdd_OnClicked(object sender, EventArgs e)
        {
            await (App.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new ResidentProfile.PageResidentProfileAdd());
        }
    }
}
