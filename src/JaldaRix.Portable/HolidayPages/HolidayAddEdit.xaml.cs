/*
 * Adds or edits one holiday record: the constructor binds the given Holiday to the form, and the
 * button handlers stamp it with the current user (and, for new records, the facility) from
 * application properties before calling the holiday data service. The service returns a message,
 * where empty text means success; the page then shows an alert and pops back. A HolidayId of 0
 * marks a new record.
 */
using System;
using System.Linq;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.HolidayPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HolidayAddEdit : ContentPage
    {
        #region Private Field
        
        
        private Holiday _holiday;
        /// <summary>
        /// Write-only property that shows or hides the busy indicator as one.
        /// </summary>
        private bool _isLoading
        {
            set
            {
                BusyIndicator.IsBusy = value;
                BusyIndicator.IsVisible = value;
            }
        }

        private HolidayDataService _db = new HolidayDataService();

        #endregion

        #region Constructor

        public HolidayAddEdit(Holiday holiday)
        {
            InitializeComponent();

            _holiday = holiday;
            BindingContext = _holiday;

            // A new record (id 0) has nothing to delete, so delete is hidden and the save button
            // reads "Add".
            if (_holiday.HolidayId == 0)
            {
                BtnDelete.IsVisible = false;
                BtnUpdate.Text = "Add";
            }
        }

        #endregion
        #region Private Method

        async void BtnDelete_OnClicked(object sender, EventArgs e)
        {
            var message = await _db.Delete(_holiday.HolidayId, Convert.ToInt32(Application.Current.Properties["UserId"]));
            // Any non-empty text returned by the service is shown as an error, and the page stays
            // open.
            if (message.Any())
                await DisplayAlert("Error!", message, "Ok");
            else
            {
                await DisplayAlert("Success!", "Holiday Deleted", "Ok");
                await Navigation.PopAsync();
            }
        }

        async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            var saveMsg = "Successfully Updated";
            _holiday.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
            if (_holiday.HolidayId == 0)
            {
                // Facility is set only when creating, so an existing holiday keeps its facility.
                _holiday.FacilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);
                saveMsg = "Successfully Created";
            }

            // Validation runs before the busy indicator is turned on, so this early return leaves
            // it off.
            if (String.IsNullOrEmpty(_holiday.Description))
            {
                await DisplayAlert("Error!", "Please add description", "Ok");
                return;
            }

            _isLoading = true;
            var message = await _db.Save(_holiday);

            if (message.Any())
                await DisplayAlert("Error!", message, "Ok");
            else
            {
                await DisplayAlert("Success!", saveMsg, "Ok");
                await Navigation.PopAsync();
            }

            // The indicator stays on through the alert and the navigation, and is cleared only
            // after both finish.
            _isLoading = false;
        }
        #endregion
    }
}
