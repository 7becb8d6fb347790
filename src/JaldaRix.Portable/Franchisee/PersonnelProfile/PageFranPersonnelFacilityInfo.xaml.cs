/*
 * Shows one facility staff member's profile. The constructor stores the id, fills the name and
 * position labels, and starts loading without waiting for it. The load fetches personal data and
 * then job data off the UI thread, fills the fields, and shows the busy indicator while it runs.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.PersonnelProfile {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranPersonnelFacilityInfo : ContentPage {
        private int _facilityPersonnelId;
        private FacilityPersonnelDataService _dataService = new FacilityPersonnelDataService();
        private static GenericPersonnelDataService _genericPersonnelDataService = new GenericPersonnelDataService();

        /// <summary>
        /// fullName and positionName must not be null, because both are uppercased.
        /// </summary>
        public PageFranPersonnelFacilityInfo(int facilityPersonnelId, string fullName,string positionName) {
            InitializeComponent();
            _facilityPersonnelId = facilityPersonnelId;
            lblName.Text = fullName.ToUpper();
            lblPosition.Text = positionName.ToUpper();
            // Runs as async void, so the page is built before its fields are filled.
            LoadData();
        }

        public void IsLoading(bool isloading) {
            // The indicator is looked up by its XAML name on every call.
            var bsyIndicator = (Telerik.XamarinForms.Primitives.RadBusyIndicator)FindByName("BusyIndicator");
            bsyIndicator.IsBusy = isloading;
            bsyIndicator.IsVisible = isloading;
        }

        private async void LoadData() {
            IsLoading(true);
            // Task.Run keeps the service call off the UI thread, and the await resumes on it to
            // set labels.
            GenericPersonnel genericPersonnel = await Task.Run(() => _dataService.GetGenericPersonnelByFacilityPersonnelId(_facilityPersonnelId));
            lblBirthDate.Text = genericPersonnel.StrBirthDate;
            lblAge.Text = genericPersonnel.Age;

            // Starts only after the first call has finished, so the two calls run one after the
            // other.
            FacilityPersonnel facilityPersonnel = await Task.Run(()=> _dataService.GetFacilityPersonnelFacilityInfo(_facilityPersonnelId));
            // Each value is cast to double to fit the control's Value property.
            TxtSalary.Value = (double) facilityPersonnel.CurrentSalary;
            TxtHours.Value = (double) facilityPersonnel.CurrentTotalHours;
            TxtWorkDaysPerWeek.Value = (double) facilityPersonnel.WorkDaysPerWeek;
            TxtWorkHoursPerDay.Value = (double) facilityPersonnel.WorkHoursPerDay;
            TxtSupervisor.Text = facilityPersonnel.SupervisorName;
            TxtDutyStatement.Text = facilityPersonnel.DutyStatement;
            dtpDateOfEmployment.Date = facilityPersonnel.EmploymentDate;
            IsLoading(false);
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e) {

        }
    }
}
