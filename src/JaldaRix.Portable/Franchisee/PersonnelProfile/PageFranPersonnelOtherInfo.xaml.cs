/*
 * Shows and edits an employee's extra profile answers. The constructor fills the name and position
 * labels and starts an asynchronous load that fetches the linked record by facility personnel id
 * on a worker thread, then copies its values into three switches and three text boxes. The
 * record's own id is kept in a field so the update handler can build a new object from the current
 * control values and post it. An empty status result counts as success and closes the page. The
 * three toggle handlers recolour their switch and share one first-load flag.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldaRix.Core.Model;

namespace JaldaRix.Portable.Franchisee.PersonnelProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranPersonnelOtherInfo
    {
        /// <summary>
        /// Static, so every instance of this page uses the same two service objects.
        /// </summary>
        private static FacilityDataService _facilityDataService = new FacilityDataService();
        private static GenericPersonnelDataService _genericPersonnelDataService = new GenericPersonnelDataService();

        private int _facilityPersonnelId;
        /// <summary>
        /// Set by LoadData and read by BtnUpdate_OnClicked, so an update is only meaningful after
        /// the load has finished.
        /// </summary>
        private int _genericPersonnelId;

        private FacilityPersonnelDataService _dataService = new FacilityPersonnelDataService();
        /// <summary>
        /// Shared by all three toggle handlers, so only the first Toggled event raised by any one
        /// of the switches is skipped.
        /// </summary>
        private bool _firstLoad = true;

        public PageFranPersonnelOtherInfo(int facilityPersonnelId, string fullName, string positionName)
        {
            InitializeComponent();

            _facilityPersonnelId = facilityPersonnelId;
            lblName.Text = fullName.ToUpper();
            lblPosition.Text = positionName.ToUpper();

            // Not awaited, because LoadData is async void; the constructor returns while the fetch
            // runs and the busy indicator covers the page meanwhile.
            LoadData();

        }

        private async void LoadData()
        {
            IsLoading(true);

            var genericPersonnel = await Task.Run(() =>
            {
                return _dataService.GetGenericPersonnelByFacilityPersonnelId(_facilityPersonnelId);
            });

            // A null result replaces the whole main page with the login page instead of showing
            // this form.
            if (genericPersonnel == null)
            {
                Application.Current.MainPage = new Login();
                return;
            }

            _genericPersonnelId = genericPersonnel.GenericPersonnelId;
            lblBirthDate.Text = genericPersonnel.StrBirthDate;
            lblAge.Text = genericPersonnel.Age;
            SwitchEmployed.IsToggled = genericPersonnel.IsEmployedUnderhDifferentName;
            SwitchLicense.IsToggled = genericPersonnel.HasValidCaliforniaDriverLicense;
            SwitchSuspended.IsToggled = genericPersonnel.IsDriverLicenseRevoked;
            TxtEmployed.Text = genericPersonnel.EmployedUnderDifferentNames;
            TxtLicense.Text = genericPersonnel.CDLNo;
            TxtSuspended.Text = genericPersonnel.DriverLicenseRevokedReason;

            IsLoading(false);
        }

        public void IsLoading(bool isloading)
        {
            // The indicator is looked up by its XAML name at run time rather than through a
            // generated field.
            var busy = (global::Telerik.XamarinForms.Primitives.RadBusyIndicator)this.FindByName("BusyIndicator");

            busy.IsBusy = isloading;
            busy.IsVisible = isloading;
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            IsLoading(true);

            // The object carries only this page's fields plus the id and the updater, not a copy
            // of the loaded record.
            var genericPersonnel = new GenericPersonnel();
            genericPersonnel.GenericPersonnelId = _genericPersonnelId;
            genericPersonnel.IsEmployedUnderhDifferentName = SwitchEmployed.IsToggled;
            genericPersonnel.HasValidCaliforniaDriverLicense = SwitchLicense.IsToggled;
            genericPersonnel.IsDriverLicenseRevoked = SwitchSuspended.IsToggled;
            genericPersonnel.EmployedUnderDifferentNames = TxtEmployed.Text;
            genericPersonnel.CDLNo = TxtLicense.Text;
            genericPersonnel.DriverLicenseRevokedReason = TxtSuspended.Text;
            // The signed-in user's id comes from the application property bag.
            genericPersonnel.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);

            var status = await _genericPersonnelDataService.PostUpdateGenericPersonnelOtherInfo(genericPersonnel);

            IsLoading(false);

            // The returned collection holds error entries, so any element means the update failed
            // and the page stays open.
            if (status.Any())
            {
                await DisplayAlert("Error!", "Error updating other information", "Ok");
                return;
            }

            await DisplayAlert("Success!", "Other information updated", "Ok");
            await Navigation.PopAsync();

        }

        private void SwitchEmployed_OnToggled(object sender, ToggledEventArgs e)
        {
            // Setting IsToggled in LoadData can raise this event, and that first event is ignored
            // here.
            if (_firstLoad) {
                _firstLoad = false;
                return;
            }

            // Both the track and thumb colours are set, so on shows green and off shows red.
            if (SwitchEmployed.IsToggled)
            {
                SwitchEmployed.OnColor = Color.Green;
                SwitchEmployed.ThumbColor = Color.Green;
            }
            else
            {
                SwitchEmployed.OnColor = Color.Red;
                SwitchEmployed.ThumbColor = Color.Red;
            }
        }

        private void SwitchLicense_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad) {
                _firstLoad = false;
                return;
            }

            if (SwitchLicense.IsToggled)
            {
                SwitchLicense.OnColor = Color.Green;
                SwitchLicense.ThumbColor = Color.Green;
            }
            else
            {
                SwitchLicense.OnColor = Color.Red;
                SwitchLicense.ThumbColor = Color.Red;
            }
        }

        private void SwitchSuspended_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad) {
                _firstLoad = false;
                return;
            }

            if (SwitchSuspended.IsToggled)
            {
                SwitchSuspended.OnColor = Color.Green;
                SwitchSuspended.ThumbColor = Color.Green;
            }
            else
            {
                SwitchSuspended.OnColor = Color.Red;
                SwitchSuspended.ThumbColor = Color.Red;
            }
        }
    }
}
