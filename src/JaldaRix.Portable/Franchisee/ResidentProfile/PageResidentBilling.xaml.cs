/*
 * Shows one resident's billing settings on a page, loads them from the resident data service and
 * sends edits back. The constructor fills the header labels and starts the load, which fills the
 * rate boxes, the three switches and the Medicare box. The update button builds a new resident
 * record from those controls, posts it, and closes the page on success. The three switch handlers
 * share one flag that lets a single early toggle event pass without recoloring.
 */
using System;
using JaldaRix.Core.Service;
using JaldaRix.Core.Model;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageResidentBilling : ContentPage
    {
        private FacilityResidentDataService _dataService = new FacilityResidentDataService();
        private FacilityDataService _dataServiceFacility = new FacilityDataService();

        private int _facilityId;
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;
        /// <summary>
        /// One flag is shared by all three switch handlers, so only the first Toggled event from
        /// any of them is skipped. Every later event from any switch recolors it.
        /// </summary>
        private bool _firstLoad = true;

        /// <summary>
        /// LoadData is async void and is not awaited, so the page is built before the billing
        /// values arrive.
        /// </summary>
        public PageResidentBilling(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName)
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

            LoadData();
        }

        /// <summary>
        /// The service call runs on a worker thread, and the code after the await sets the
        /// controls. A failed call or a null resident lands in the catch, and the busy indicator is
        /// cleared on both paths.
        /// </summary>
        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                var resident = await Task.Run(() => _dataService.GetResidentByResidentId(_residentId));

                TxtMonthlyRate.Value = Convert.ToDouble(resident.MonthlyRate);
                TxtDailyRate.Value = Convert.ToDouble(resident.DailyRateThisMonth);
                SwitchPrivatePayment.IsToggled = resident.IsPrivatePayment;
                SwitchLongTerm.IsToggled = resident.IsLongTermCareInsurance;
                SwitchMedicalBilling.IsToggled = resident.IsMedicalBilling;
                TxtMedicalNo.Text = resident.MedicareNumber;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }

            BusyIndicator.IsBusy = false;
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;
            try
            {
                // Only the billing fields and the ids are set on this new record, plus the user
                // id.
                var resident = new FacilityResident();

                // A missing "UserId" key throws here and ends in the same error alert as a failed
                // post.
                resident.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
                resident.FacilityResidentId = _residentId;
                // If the rate box is empty, Value has no value and 0 is sent. For example, a
                // cleared monthly rate posts a MonthlyRate of 0.
                resident.MonthlyRate = TxtMonthlyRate.Value.HasValue ? Convert.ToDecimal(TxtMonthlyRate.Value) : 0;
                resident.DailyRateThisMonth = TxtDailyRate.Value.HasValue ? Convert.ToDecimal(TxtDailyRate.Value) : 0;
                resident.IsPrivatePayment = SwitchPrivatePayment.IsToggled;
                resident.IsLongTermCareInsurance = SwitchLongTerm.IsToggled;
                resident.IsMedicalBilling = SwitchMedicalBilling.IsToggled;
                resident.MedicareNumber = TxtMedicalNo.Text;

                var result = await _dataService.PostUpdateResidentBilling(resident);

                // An empty result means the update succeeded. Any returned item is taken as an
                // error.
                if (result.Any())
                {
                    await DisplayAlert("Error!", "Error updating profile - billing", "Ok");
                }
                else
                {
                    await DisplayAlert("Success!", "Profile - Billing Updated", "Ok");
                    // The page closes only after the user dismisses the success alert.
                    await Navigation.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error!", "Error updating profile - billing", "Ok");
            }

            BusyIndicator.IsBusy = false;
        }

        private void SwitchPrivatePayment_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }

            // A switch that is on shows green and one that is off shows red, and the track and the
            // thumb are always set to the same color.
            if (SwitchPrivatePayment.IsToggled)
            {
                SwitchPrivatePayment.OnColor = Color.Green;
                SwitchPrivatePayment.ThumbColor = Color.Green;
            }
            else
            {
                SwitchPrivatePayment.OnColor = Color.Red;
                SwitchPrivatePayment.ThumbColor = Color.Red;
            }
        }

        private void SwitchMedicalBilling_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchMedicalBilling.IsToggled)
            {
                SwitchMedicalBilling.OnColor = Color.Green;
                SwitchMedicalBilling.ThumbColor = Color.Green;
            }
            else
            {
                SwitchMedicalBilling.OnColor = Color.Red;
                SwitchMedicalBilling.ThumbColor = Color.Red;
            }
        }

        private void SwitchLongTerm_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchLongTerm.IsToggled)
            {
                SwitchLongTerm.OnColor = Color.Green;
                SwitchLongTerm.ThumbColor = Color.Green;
            }
            else
            {
                SwitchLongTerm.OnColor = Color.Red;
                SwitchLongTerm.ThumbColor = Color.Red;
            }
        }
    }
}
