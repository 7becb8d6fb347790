/*
 * Shows and edits a resident's second contact on one page. The constructor fills the header
 * labels, stores the resident id and starts LoadData without waiting for it. LoadData fetches the
 * resident and copies its contact-2 values into the entry fields and the bill switch. The update
 * button sends those fields back, and the page closes only when the service returns an empty
 * result.
 */
using JaldaRix.Core.Service;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageResidentContact2 : ContentPage
	{
        FacilityResidentDataService _dataService = new FacilityResidentDataService();
        FacilityDataService _dataServiceFacility = new FacilityDataService();
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;
        /// <summary>
        /// Stays true until the first Toggled event is handled, so that event leaves the switch
        /// colours unchanged.
        /// </summary>
        bool _firstLoad = true;
        public PageResidentContact2(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName)
		{
			InitializeComponent ();

            _residentName = residentName;
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();
            
            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;

            _publicImagePath = publicImagePath;

            // LoadData is async void, so the constructor returns before the data arrives and the
            // fields fill in later.
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                // The lookup runs on a worker thread. After the await, the control assignments run
                // back on the calling context.
                var resident = await Task.Run(() => _dataService.GetResidentByResidentId(_residentId));
                // Setting IsToggled here can raise SwitchBill_OnToggled, which _firstLoad absorbs.
                SwitchBill.IsToggled = resident.IsBillSwitchContact2;
                TxtContactName.Text = resident.Contact2Name;
                TxtAddress.Text = resident.Contact2Address;
                TxtCity.Text = resident.Contact2City;
                TxtZip.Text = resident.Contact2ZipCode;
                TxtState.Text = resident.Contact2State;
                TxtEmail.Text = resident.Contact2Email;
                TxtPhone.Text = resident.Contact2Phone;
                TxtCellphone.Text = resident.Contact2CellPhone;
                TxtRelationship.Text = resident.Contact2Relationship;
            }
            catch (Exception ex)
            {
                // Any exception from the fetch or the assignments ends up here, whatever its
                // cause, and the fields filled so far keep their values.
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }

            BusyIndicator.IsBusy = false;
        }

        private void SwitchBill_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }

            // Green means on and red means off, and both the track and the thumb change.
            if (SwitchBill.IsToggled)
            {
                SwitchBill.OnColor = Color.Green;
                SwitchBill.ThumbColor = Color.Green;
            }
            else
            {
                SwitchBill.OnColor = Color.Red;
                SwitchBill.ThumbColor = Color.Red;
            }
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;
            try
            {
                // Only the id, the updater and the contact-2 fields are set, so the service
                // receives a mostly empty resident.
                var resident = new JaldaRix.Core.Model.FacilityResident();
                // If the "UserId" key is missing, the indexer throws and the catch shows the error
                // alert.
                resident.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
                resident.FacilityResidentId = _residentId;
                resident.IsBillSwitchContact2 = SwitchBill.IsToggled;
                resident.Contact2Name = TxtContactName.Text;
                resident.Contact2Address = TxtAddress.Text;
                resident.Contact2City = TxtCity.Text;
                resident.Contact2ZipCode = TxtZip.Text;
                resident.Contact2State = TxtState.Text;
                resident.Contact2Email = TxtEmail.Text;
                resident.Contact2Phone = TxtPhone.Text;
                resident.Contact2CellPhone = TxtCellphone.Text;
                resident.Contact2Relationship = TxtRelationship.Text;

                var result = await _dataService.PostUpdateResidentContact2(resident);
                // A non-empty result counts as failure, and an empty one counts as success.
                if (result.Any())
                {
                    await DisplayAlert("Error!", "Error updating profile - contact 2", "Ok");
                }
                else
                {
                    await DisplayAlert("Success!", "Profile - Contact 2 Updated", "Ok");
                    await Navigation.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error!", "Error updating profile - contact 2", "Ok");
            }

            // This runs after either branch or the catch, even after the page has been popped.
            BusyIndicator.IsBusy = false;
        }
    }
}
