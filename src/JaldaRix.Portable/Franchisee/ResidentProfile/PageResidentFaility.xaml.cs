/*
 * Shows one resident's facility details and lets staff change the room and the admission and
 * discharge dates. The constructor fills the header labels from its arguments, reads the facility
 * id from application properties and starts LoadData. LoadData fetches the resident and the
 * facility's rooms off the UI thread, then fills the room picker and the date pickers.
 * BtnUpdate_OnClicked builds a FacilityResident from the controls, posts it, and pops the page
 * only when the returned collection is empty. Both handlers keep BusyIndicator raised while they
 * work.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageResidentFaility : ContentPage
    {
        readonly FacilityResidentDataService _dataService = new FacilityResidentDataService();
        readonly FacilityDataService _dataServiceFacility = new FacilityDataService();

        private int _facilityId;
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        private bool _firstLoad = true;
        public string _publicImagePath;

        public PageResidentFaility(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName)
        {
            InitializeComponent();

            _residentName = residentName;
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();
            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;
            // The "FacilityId" key must already be in the properties dictionary, or the indexer
            // throws here.
            _facilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);

            // LoadData is async void, so the constructor returns before the data arrives.
            LoadData();
        }

        async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                var resident = await Task.Run(() => _dataService.GetResidentByResidentId(_residentId));

                var rooms = await Task.Run(() => _dataServiceFacility.GetAllRooms(_facilityId));
                DllRoom.ItemsSource = rooms;
                DllRoom.ItemDisplayBinding = new Binding("RoomNo");
                // The room is matched by FacilityRoomId. No match leaves nothing selected, and a
                // duplicate id makes SingleOrDefault throw into the catch below.
                if (resident.FacilityRoomId != null)
                    DllRoom.SelectedItem = rooms.SingleOrDefault(i => i.FacilityRoomId == resident.FacilityRoomId);
                    

                DtpDateAdmitted.Date = resident.AdmittedDate;

                // The stored time is added only when both the date and the time exist. For
                // example, a date at midnight plus a time of 14:30 gives that day at 14:30.
                if (resident.DateAdmmitedTime != null)
                {
                    if (resident.AdmittedDate != null)
                        DtpDateAdmitted.Date = resident.AdmittedDate.Value.Add((TimeSpan) resident.DateAdmmitedTime);
                }

                DtpDateDischarge.Date = resident.LeftDate;

                if (resident.LeftDateTime != null)
                {
                    if (resident.LeftDate != null)
                        DtpDateDischarge.Date = resident.LeftDate.Value.Add((TimeSpan) resident.LeftDateTime);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }

            // This runs after the catch, so the indicator clears on success and on failure.
            BusyIndicator.IsBusy = false;
        }

        async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;
            try
            {
                var resident = new FacilityResident
                {
                    UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]),
                    FacilityResidentId = _residentId,
                    FacilityRoomId = DllRoom.SelectedItem == null
                        ? (int?) null
                        : ((FacilityRoom) DllRoom.SelectedItem).FacilityRoomId,
                    AdmittedDate = DtpDateAdmitted.Date,
                    LeftDate = DtpDateDischarge.Date,
                };

                var validateResponse = await _dataService.PostUpdateResidentFacility(resident);
                // Any returned item counts as a failure, and the page stays open for another try.
                if (validateResponse.Any())
                {
                    await DisplayAlert("Error!", "Error updating profile - facility" , "Ok");
                }
                else
                {
                    await DisplayAlert("Success!", "Profile - Facility Updated", "Ok");
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error!", "Error updating profile - facility", "Ok");
            }

            BusyIndicator.IsBusy = false;
        }
    }
}
