/*
 * A Xamarin.Forms page that shows and edits one resident's child-status, guardian, court,
 * visitation and phone-permission details. The constructor fills the header labels from its
 * arguments and starts a load that fetches the resident record on a background thread and copies
 * its fields into the form. Both switch handlers share one first-load flag and recolor their
 * switch green when on and red when off. The update button builds a fresh record from the form,
 * posts it, and closes the page when the service returns an empty error string.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LayoutOptions = Xamarin.Forms.LayoutOptions;
using StackOrientation = Xamarin.Forms.StackOrientation;

namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageResidentOthers : ContentPage
    {
        FacilityResidentDataService _dataService = new FacilityResidentDataService();

        FacilityDataService _dataServiceFacility = new FacilityDataService();
        /// <summary>
        /// Shared by both switch handlers, so only the first Toggled event raised by either switch
        /// is skipped; every later event from either switch recolors.
        /// </summary>
        private bool _firstLoad = true;

        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;

        public string _publicImagePath;

        public PageResidentOthers(int residentId, string strBirthDate, int age, string strAdmittedDate,
            string publicImagePath, string residentName)
        {
            InitializeComponent();
            _residentName = residentName;
            // A null residentName throws here, so callers must always pass a name.
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();
            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;

            // LoadData is async void, so the constructor returns before the data arrives and the
            // page can show empty fields briefly.
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                // Task.Run keeps the service call off the UI thread; the await resumes on the UI
                // context, so the control assignments below are allowed.
                FacilityResident data = await Task.Run(() => _dataService.GetResidentByResidentId(_residentId));

                // Setting IsToggled raises Toggled only when the value actually changes, and the
                // first such change is absorbed by the first-load flag.
                SwitchChild.IsToggled = data.IsChild;
                txtFullName.Text = data.ChildNearestRelativeName;
                TxtTelephone.Text = data.ChildNearestRelativePhoneNo;
                TxtRelationship.Text = data.ChildNearestRelativeRelationship;
                txtNameAndAddress.Text = data.ParentsNameAndAddress;
                TxtNameAndAddressTelephone.Text = data.ParentsTelNo;
                TxtChildCourt.Text = data.ChildCourtStatus;
                TxtFamilyResidence.Text = data.VisitationRestrictions;
                SwitchPhone.IsToggled = data.IsMakeReceiveCalls;
                TxtRestriction.Text = data.MakeReceiveCallsRestriction;
            }
            catch (Exception ex)
            {
                // Any failure lands here, including a null record, which throws on the first
                // property read above.
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }

            // Placed after the try/catch so the indicator clears on both success and failure.
            BusyIndicator.IsBusy = false;
        }


        private void SwitchChild_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }
            else
            {
                if (SwitchChild.IsToggled)
                {
                    SwitchChild.OnColor = Color.Green;
                    SwitchChild.ThumbColor = Color.Green;
                }
                else
                {
                    SwitchChild.OnColor = Color.Red;
                    SwitchChild.ThumbColor = Color.Red;
                }
            }
        }

        private void SwitchPhone_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }
            else
            {
                if (SwitchPhone.IsToggled)
                {
                    SwitchPhone.OnColor = Color.Green;
                    SwitchPhone.ThumbColor = Color.Green;
                }
                else
                {
                    SwitchPhone.OnColor = Color.Red;
                    SwitchPhone.ThumbColor = Color.Red;
                }
            }
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;
            try
            {
                // Only the fields set below are sent; every other property keeps its default
                // value.
                FacilityResident data = new FacilityResident();

                // A missing UserId entry throws KeyNotFoundException, which the catch below
                // reports as an update error.
                data.UpdatedById = Convert.ToInt32(Xamarin.Forms.Application.Current.Properties["UserId"]);
                data.FacilityResidentId = _residentId;
                data.IsChild = SwitchChild.IsToggled;
                data.ChildNearestRelativeName = txtFullName.Text;
                data.ChildNearestRelativePhoneNo = TxtTelephone.Text;
                data.ChildNearestRelativeRelationship = TxtRelationship.Text;
                data.ChildCourtStatus = TxtChildCourt.Text;
                data.VisitationRestrictions = TxtFamilyResidence.Text;
                data.IsMakeReceiveCalls = SwitchPhone.IsToggled;
                data.MakeReceiveCallsRestriction = TxtRestriction.Text;
                data.ParentsNameAndAddress = txtNameAndAddress.Text;
                data.ParentsTelNo = TxtNameAndAddressTelephone.Text;

                string error = await _dataService.PostUpdateResidentOthers(data);

                // Any() on a string is true when it has at least one character, so an empty string
                // means success; a null string throws and reaches the catch.
                if (error.Any())
                {
                    await DisplayAlert("Error!", "Error updating profile - others", "Ok");
                }
                else
                {
                    await DisplayAlert("Success!", "Profile - Others Updated", "Ok");
                    // Runs only after the user dismisses the success alert.
                    await Navigation.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error!", "Error updating profile - others", "Ok");
            }

            // Also runs after the page has been popped on success.
            BusyIndicator.IsBusy = false;
        }
    }
}
