/*
 * Shows and edits one resident's medical and health details on a Xamarin.Forms page. The
 * constructor fills the header labels from its arguments and starts LoadData, which fetches the
 * resident record and the physician list on background threads and copies their fields into the
 * form controls. The two switch handlers share one _firstLoad flag, and from then on recolor their
 * switch green when on and red when off. BtnUpdate_OnClicked copies the form back into a new
 * FacilityResident, posts it, and leaves the page only when the returned collection is empty.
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
    public partial class PageResidentMedical : ContentPage
    {
        private FacilityResidentDataService _dataService = new FacilityResidentDataService();
        private FacilityDataService _dataServiceFacility = new FacilityDataService();

        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;

        /// <summary>
        /// Whichever switch handler runs first clears this, so one Toggled event in total is
        /// skipped across both switches, not one per switch.
        /// </summary>
        private bool _firstLoad = true;

        public PageResidentMedical(int residentId,
                                string strBirthDate,
                                int age,
                                string strAdmittedDate,
                                string publicImagePath,
                                string residentName)
        {
            InitializeComponent();

            _residentName = residentName;
            // residentName must be non-null, since ToUpper is called on it directly.
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;

            // LoadData is async void, so the constructor returns before any data arrives, and
            // LoadData's own catch handles its failures.
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                //FacilityResident
                var residentMedical = await Task.Run(() => _dataService.GetResidentByResidentId(_residentId));

                var physician = await Task.Run(() => _dataServiceFacility.GetAllPhysician());
                DdlPhysician.ItemsSource = physician;
                // The picker shows each physician's FullName property.
                DdlPhysician.ItemDisplayBinding = new Binding("FullName");
                //set default value item source
                if (residentMedical.GenericPersonnelPhysicianId != null)
                {
                    // SingleOrDefault gives null when no physician has the stored id, leaving
                    // nothing selected; two matches throw, which lands in the catch below.
                    DdlPhysician.SelectedItem = physician
                        .SingleOrDefault(i => i.GenericPersonnelId == residentMedical.GenericPersonnelPhysicianId);
                }

                // Changing IsToggled raises the switch's Toggled event, so these handlers can run
                // here while _firstLoad is still true.
                SwitchAmbulatory.IsToggled = residentMedical.IsAmbulatory;
                TxtAmbulatoryStatus.Text = residentMedical.AmbulatoryStatus;
                SwitchBedridden.IsToggled = residentMedical.IsBedRidden;
                TxtPrimary.Text = residentMedical.PrimaryDiagnosis;
                TxtSecondary.Text = residentMedical.SecondaryDiagnosis;
                TxtMedicalRecordNumber.Text = residentMedical.MedicalRecordNo;
                TxtBloodPressure.Text = residentMedical.BloodPressure;
                TxtHealth.Text = residentMedical.HealthRemarks;
                TxtPhysical.Text = residentMedical.PhysicalDisablityRemarks;
                TxtMental.Text = residentMedical.MentalConditionRemarks;
                TxtSocial.Text = residentMedical.SocialActivityRemarks;
                TxtHealthHistory.Text = residentMedical.HealthHistory;
            }
            catch (Exception ex)
            {
                // Every exception, such as a null record or a service error, produces this same
                // connection message.
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }

            // Sits after the try/catch so the indicator clears on both the success and the error
            // path.
            BusyIndicator.IsBusy = false;
        }

        private void SwitchAmbulatory_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }

            // For example, switching on gives green OnColor and ThumbColor, and switching off
            // gives red.
            if (SwitchAmbulatory.IsToggled)
            {
                SwitchAmbulatory.OnColor = Color.Green;
                SwitchAmbulatory.ThumbColor = Color.Green;
            }
            else
            {
                SwitchAmbulatory.OnColor = Color.Red;
                SwitchAmbulatory.ThumbColor = Color.Red;
            }
        }

        private void SwitchBedridden_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchBedridden.IsToggled)
            {
                SwitchBedridden.OnColor = Color.Green;
                SwitchBedridden.ThumbColor = Color.Green;
            }
            else
            {
                SwitchBedridden.OnColor = Color.Red;
                SwitchBedridden.ThumbColor = Color.Red;
            }
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;
            try
            {
                var facilityResident = new FacilityResident();
                // The UserId entry is read from the application properties; if it is missing, the
                // exception goes to the catch below.
                facilityResident.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
                // A fresh object is built, so only the fields set here carry form values into the
                // update.
                facilityResident.FacilityResidentId = _residentId;
                facilityResident.IsAmbulatory = SwitchAmbulatory.IsToggled;
                facilityResident.AmbulatoryStatus = TxtAmbulatoryStatus.Text;
                facilityResident.IsBedRidden = SwitchBedridden.IsToggled;
                facilityResident.PrimaryDiagnosis = TxtPrimary.Text;
                facilityResident.SecondaryDiagnosis = TxtSecondary.Text;
                facilityResident.MedicalRecordNo = TxtMedicalRecordNumber.Text;
                facilityResident.BloodPressure = TxtBloodPressure.Text;
                // With no physician selected, the null-conditional yields null, which is sent as
                // the physician id.
                facilityResident.GenericPersonnelPhysicianId = ((GenericPersonnel)DdlPhysician.SelectedItem)
                                                            ?.GenericPersonnelId;
                facilityResident.HealthRemarks = TxtHealth.Text;
                facilityResident.PhysicalDisablityRemarks = TxtPhysical.Text;
                facilityResident.MentalConditionRemarks = TxtMental.Text;
                facilityResident.SocialActivityRemarks = TxtSocial.Text;
                facilityResident.HealthHistory = TxtHealthHistory.Text;

                var result = await _dataService.PostUpdateResidentMedical(facilityResident);

                // Any item in the returned collection is treated as a failure, and an empty
                // collection as success.
                if (result.Any())
                {
                    //failed
                    await DisplayAlert("Error!", "Error updating profile - medical and health", "Ok");
                }
                else
                {
                    //successful
                    await DisplayAlert("Success!", "Profile - Medical and Health Updated", "Ok");
                    // The page closes only on success, so after a failure the user's edits stay on
                    // screen.
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error!", "Error updating profile - medical and health", "Ok");
            }
            // Runs only after the alert is dismissed, and on success after the page has already
            // been popped.
            BusyIndicator.IsBusy = false;
        }
    }
}
