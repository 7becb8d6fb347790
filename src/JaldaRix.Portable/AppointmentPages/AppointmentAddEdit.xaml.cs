/*
 * Shows a form that creates or edits one resident appointment, bound directly to the appointment
 * object passed in. The constructor reads the facility from application properties, switches
 * between add and update mode based on whether the appointment id is zero, binds the form, and
 * then starts an asynchronous load of specialist and resident lists that fills the two pickers.
 * The update button validates the pickers and date, copies the selected ids onto the appointment
 * and saves it. The delete button removes it by id. Both return to the previous page on success.
 */
namespace JaldaRix.Portable.AppointmentPages
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using JaldaRix.Core.Model;
    using JaldaRix.Core.Service;

    using Telerik.XamarinForms.Input;

    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

    using Page = Xamarin.Forms.Page;

    public partial class AppointmentAddEdit : ContentPage
    {
        /// <summary>
        /// The _is loading.
        /// </summary>
        private bool _isLoading
        {
            // Setting this toggles both the indicator's busy state and its visibility, so one
            // assignment shows or hides the spinner.
            set
            {
                this.BusyIndicator.IsBusy = value;
                this.BusyIndicator.IsVisible = value;
            }
        }

        #region Property
        /// <summary>
        /// Facility id taken from application properties in the constructor and used to filter both
        /// picker lists.
        /// </summary>
        int _facilityId { get; set; }
        #endregion

        #region DataAccess 
        private GenericPersonnelDataService _dbGenericPersonnelDataService = new GenericPersonnelDataService();

        private FacilityResidentDataService _dbFacilityResidentDataService = new FacilityResidentDataService();

        /// <summary>
        /// Appointment data service that performs the Save and Delete calls.
        /// </summary>
        private FacilityResidentAppointmentDataService _db = new FacilityResidentAppointmentDataService();
        #endregion

        /// <summary>
        /// The appointment being edited; it is also the binding context, so edits in the form
        /// change this same instance.
        /// </summary>
        private FacilityResidentAppointment _FacilityResidentAppointment;

        public AppointmentAddEdit(FacilityResidentAppointment appointment)
        {
            this.InitializeComponent();

            this._FacilityResidentAppointment = appointment;

            this._facilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);

            // An id of zero marks a new appointment: delete is hidden and the update button reads
            // Add.
            if (this._FacilityResidentAppointment.FacilityResidentAppointmentId == 0)
            {
                this.BtnDelete.IsVisible = false;
                this.BtnUpdate.Text = "Add";
            }
            else
            {
                this.Title = "Update Appointment";
                // The string date is parsed into AppointmentDate before binding, so the bound date
                // control starts from the stored value.
                appointment.AppointmentDate= Convert.ToDateTime(appointment.StrAppointmentDate);
            }

            this.BindingContext = this._FacilityResidentAppointment;

            // LoadData is async void, so the constructor returns before the pickers are filled.
            this.LoadData();
        }

        private async void LoadData()
        {
            this.dtpDate.DefaultHighlightedDate = DateTime.Now;

            this._isLoading = true;

            // The two queries run one after the other on pool threads; the awaits resume on the UI
            // context before the pickers are touched.
            var specialists = await Task.Run(
                                 () => { return this._dbGenericPersonnelDataService.GetAllSpecialistByFacility(this._facilityId); }
                             );
            
            var residents = await Task.Run(
                () => { return this._dbFacilityResidentDataService.GetAllActiveFacilityResidentByFacilityId(this._facilityId, Convert.ToInt32(Application.Current.Properties["UserId"])); }
                );

            this.DdlSpecialist.ItemsSource = specialists;
            this.DdlSpecialist.ItemDisplayBinding = new Binding("FullName");

            this.DdlResident.ItemsSource = residents;
            this.DdlResident.ItemDisplayBinding = new Binding("FullName");

            if (this._FacilityResidentAppointment.FacilityResidentAppointmentId > 0)
            {
                // In edit mode the stored ids choose the picker items; SingleOrDefault leaves the
                // picker unselected when no item matches.
                this.DdlSpecialist.SelectedItem = specialists.SingleOrDefault(
                    i => i.GenericPersonnelId == this._FacilityResidentAppointment.GenericPersonnelId);

                this.DdlResident.SelectedItem = residents.SingleOrDefault(
                    i => i.FacilityResidentId == this._FacilityResidentAppointment.FacilityResidentId);
            }
            

            this._isLoading = false;
        }

        private async void BtnDelete_OnClicked(object sender, EventArgs e)
        {
            var reply = await this._db.Delete(this._FacilityResidentAppointment.FacilityResidentAppointmentId, Convert.ToInt32(Application.Current.Properties["UserId"]));

            // A non-empty reply is shown as the error text; an empty reply counts as success.
            if (reply.Any())
            {
                await this.DisplayAlert("Error!", reply, "Ok");
            }
            else
            {
                await this.DisplayAlert("Success!", "Appointment Deleted", "Ok");
                await this.Navigation.PopAsync(true);
            }
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            var ret = "Appointment Updated";
            // The user id is stamped before validation, so it is set even when validation stops
            // the save.
            this._FacilityResidentAppointment.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
            if (this._FacilityResidentAppointment.FacilityResidentAppointmentId == 0)
            {
                ret = "Appointment Added";
            }


            /*************************
             *
             * validation
             *
             *************************/
            if (this.DdlSpecialist.SelectedIndex < 0)
            {
                await this.DisplayAlert("Error", "Please select specialist", "Ok");
                return;
            }

            if (this.DdlResident.SelectedIndex < 0)
            {
                await this.DisplayAlert("Error", "Please select resident", "Ok");
                return;
            }

            // The check passes only for dates in the year 2022 or later; an unset default DateTime
            // has year 1 and is rejected.
            if (this._FacilityResidentAppointment.AppointmentDate.Year < 2022)
            {
                await this.DisplayAlert("Error", "Please select appointment date and time", "Ok");
                return;
            }

            /*************************
             *
             * value assignment
             *
             *************************/
            this._FacilityResidentAppointment.GenericPersonnelId = ((this.DdlSpecialist.SelectedItem as GenericPersonnel)?.GenericPersonnelId).Value;
            this._FacilityResidentAppointment.FacilityResidentId = (this.DdlResident.SelectedItem as FacilityResident).FacilityResidentId;
            // The related objects are cleared so that only the ids chosen above remain on the
            // object passed to Save.
            this._FacilityResidentAppointment.GenericPersonnel = null;
            this._FacilityResidentAppointment.FacilityResident = null;

            this._isLoading = true;
            var reply = await this._db.Save(this._FacilityResidentAppointment);

            // On error the page stays open and the busy indicator is cleared below, so the user
            // can correct the form and retry.
            if (reply.Any())
            {
                await this.DisplayAlert("Error!", reply, "Ok");
            }
            else
            {
                await this.DisplayAlert("Success!", ret, "Ok");
                await this.Navigation.PopAsync(true);
            }

            this._isLoading = false;
        }
    }
}
