/*
 * Shows and edits a resident's first contact and bill flag on a Xamarin.Forms page. The
 * constructor fills the header labels and starts LoadData without awaiting it. LoadData fetches
 * the resident on a worker thread and copies its contact fields into the entries.
 * BtnUpdate_OnClicked copies those entries into a new FacilityResident and posts it. A non-empty
 * response string counts as failure, and an empty one as success, which closes the page.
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
    public partial class PageResidentContact1 : ContentPage
    {
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        private FacilityResidentDataService _dataService = new FacilityResidentDataService();
        private FacilityDataService _dataServiceFacility = new FacilityDataService();
        public String _publicImagePath;
        /// <summary>
        /// Starts true so that SwitchBill_OnToggled skips the first Toggled event it receives.
        /// </summary>
        private bool _firstLoad = true;
        
        public PageResidentContact1(int residentId, string strBirthDate, int age, string strAdmittedDate, String publicImagePath, string residentName)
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
            
            // Not awaited, so the constructor returns and the page appears before the data
            // arrives.
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                // The lookup runs through Task.Run so it stays off the UI thread; the awaited
                // result comes back before the controls are set.
                FacilityResident resident = await Task.Run(() => _dataService.GetResidentByResidentId(_residentId));

                // Assigning IsToggled raises Toggled only when the value changes.
                SwitchBill.IsToggled = resident.IsBillSwitch;
                TxtContactName.Text = resident.Contact1Name;
                TxtAddress.Text = resident.Contact1Address;
                TxtCity.Text = resident.Contact1City;
                TxtZip.Text = resident.Contact1ZipCode;
                TxtState.Text = resident.Contact1State;
                TxtEmail.Text = resident.Contact1Email;
                TxtPhone.Text = resident.Contact1Phone;
                TxtCellphone.Text = resident.Contact1CellPhone;
                TxtRelationship.Text = resident.Contact1Relationship;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }

            // Runs after both the success and the failure paths, so the indicator is always
            // cleared.
            BusyIndicator.IsBusy = false;
        }

        private void SwitchBill_OnToggled(object sender, ToggledEventArgs e)
        {
            // The first event only clears the flag and returns without recoloring; every later
            // event sets green for on and red for off.
            if(_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }
            else
            {
                if (SwitchBill.IsToggled == true)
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
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;
            try
            {
                FacilityResident resident = new FacilityResident();
                // A missing "UserId" key throws, which lands in the catch and shows the error
                // alert.
                resident.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
                resident.FacilityResidentId = _residentId;
                resident.IsBillSwitch = SwitchBill.IsToggled;
                resident.Contact1Name = TxtContactName.Text;
                resident.Contact1Address = TxtAddress.Text;
                resident.Contact1City = TxtCity.Text;
                resident.Contact1ZipCode = TxtZip.Text;
                resident.Contact1State = TxtState.Text;
                resident.Contact1Email = TxtEmail.Text;
                resident.Contact1Phone = TxtPhone.Text;
                resident.Contact1CellPhone = TxtCellphone.Text;
                resident.Contact1Relationship = TxtRelationship.Text;
           
                string response = await _dataService.PostUpdateResidentContact1(resident); 
                // The service's string is read as error text: any characters mean failure. A null
                // response throws and is also reported as an error.
                if (response.Any() == true)
                {
                    await DisplayAlert("Error!", "Error updating profile - contact 1", "Ok");
                }
                else
                {
                    await DisplayAlert("Success!", "Profile - Contact 1 Updated", "Ok");
                    // On success the page pops itself, and the busy flag below is then reset on
                    // the removed page.
                    await Navigation.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error!", "Error updating profile - contact 1", "Ok");
            }

            BusyIndicator.IsBusy = false;
        }
    }
}
