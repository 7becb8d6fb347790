/*
 * Builds a page for adding or editing one personnel health screening record. The page binds its
 * controls directly to the record passed in. It then loads the physician list on a background
 * thread to fill a picker. The update button checks the TB test date, copies the chosen
 * physician's id and the current user id onto the record, and saves it. The delete button removes
 * the record by id. Both buttons show the service's returned message and pop the page once the
 * action succeeds.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.PersonnelHealthScreening
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthScreeningAddEdit : ContentPage
    {
        /// <summary>
        /// The record being edited in place; it is also the binding context and the object handed
        /// to Save.
        /// </summary>
        private FacilityPersonnelHealthScreening _facilityPersonnelHealthScreening;

        private GenericPersonnelDataService _dbGenericPersonnelDataService = new GenericPersonnelDataService();

        private FacilityDataService _dbFacilityDataService = new FacilityDataService();

        /// <summary>
        /// Setter only: turns the busy indicator's spinner and visibility on or off together.
        /// </summary>
        private bool _isLoading
        {
            set
            {
                BusyIndicator.IsBusy = value;
                BusyIndicator.IsVisible = value;
            }
        }

        public HealthScreeningAddEdit(FacilityPersonnelHealthScreening facilityPersonnelHealthScreening)
        {
            InitializeComponent();

            _facilityPersonnelHealthScreening = facilityPersonnelHealthScreening;

            // An id of 0 marks a new record, so there is nothing to delete and the button reads
            // Add.
            if (_facilityPersonnelHealthScreening.FacilityPersonnelHealthScreeningId == 0)
            {
                BtnDelete.IsVisible = false;
                BtnUpdate.Text = "Add";
            }
            else
            {
                Title = "Update Health Screening";
            }

            BindingContext = _facilityPersonnelHealthScreening;

            // LoadData is async void and is not awaited, so the constructor returns before the
            // physician list arrives.
            LoadData();
        }

        private async void LoadData()
        {
            dtpDate.DefaultHighlightedDate = DateTime.Now;

            _isLoading = true;

            var dbPhysicianList = await Task.Run(() => _dbFacilityDataService.GetAllPhysician());

            DdlPhysician.ItemsSource = dbPhysicianList;
            DdlPhysician.ItemDisplayBinding = new Binding(nameof(GenericPersonnel.FullName));

            if (_facilityPersonnelHealthScreening.FacilityPersonnelHealthScreeningId > 0)
            {
                // For an existing record, preselects the stored physician; if no physician's id
                // matches, the picker is left with no selection.
                DdlPhysician.SelectedItem = dbPhysicianList.SingleOrDefault(i => i.GenericPersonnelId == _facilityPersonnelHealthScreening.GenericPersonnelPhysicianId);
            }

            _isLoading = false;
        }

        private FacilityPersonnelHealthScreeningDataService _db = new FacilityPersonnelHealthScreeningDataService();

        private async void BtnDelete_OnClicked(object sender, EventArgs e)
        {
            // The user id comes from application properties; Delete returns a status string.
            string status =
                await _db.Delete(_facilityPersonnelHealthScreening.FacilityPersonnelHealthScreeningId,
                    Convert.ToInt32(Application.Current.Properties["UserId"]));

            // Any non-empty status is treated as an error message and the page stays open.
            if (status.Any())
            {
                await DisplayAlert("Error!", status, "Ok");
                return;
            }

            await DisplayAlert("Success!", "Health Screening Deleted", "Ok");

            await Navigation.PopAsync();
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            if (_facilityPersonnelHealthScreening.DateOfTBTest == null)
            {
                await DisplayAlert("Error", "Please select TB test date", "Ok");
                return;
            }

            // A date with a year before 2000 is rejected with the same message as a missing date.
            if (_facilityPersonnelHealthScreening.DateOfTBTest.Value.Year < 2000)
            {
                await DisplayAlert("Error", "Please select TB test date", "Ok");
                return;
            }

            string message = "Health Screening Updated";
            _facilityPersonnelHealthScreening.UpdatedById =
                Convert.ToInt32(Application.Current.Properties["UserId"]);

            if (_facilityPersonnelHealthScreening.FacilityPersonnelHealthScreeningId == 0)
            {
                message = "Health Screening Added";
            }

            // Cleared first so that saving with no picker selection stores a null physician.
            _facilityPersonnelHealthScreening.GenericPersonnelPhysicianId = null;
            if (DdlPhysician.SelectedIndex >= 0)
            {
                _facilityPersonnelHealthScreening.GenericPersonnelPhysicianId = (DdlPhysician.SelectedItem as GenericPersonnel)?.GenericPersonnelId;
            }

            // Drops the physician object so that the record carries only the id set above.
            _facilityPersonnelHealthScreening.GenericPersonnelPhysician = null;

            _isLoading = true;

            string status = await _db.Save(_facilityPersonnelHealthScreening);

            // On failure the indicator is turned off here; on success it is turned off after the
            // page is popped.
            if (status.Any())
            {
                await DisplayAlert("Error!", status, "Ok");
                _isLoading = false;
                return;
            }

            await DisplayAlert("Success!", message, "Ok");

            await Navigation.PopAsync(true);

            _isLoading = false;
        }
    }
}
