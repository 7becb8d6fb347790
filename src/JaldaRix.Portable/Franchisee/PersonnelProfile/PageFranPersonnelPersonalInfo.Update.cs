/*
 * Saves edits to a personnel record from the form. The update button handler gathers trimmed field
 * values into a GenericPersonnel object. It sends that object through the shared data service,
 * with or without a picture stream, and then reports the outcome. A non-empty service reply is
 * treated as failure and keeps the user on the page. An empty reply shows a success alert and pops
 * the page off the navigation stack.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.PersonnelProfile
{
    public partial class PageFranPersonnelPersonalInfo : ContentPage
    {
        private static readonly FacilityDataService _facilityDataService = new FacilityDataService();
        /// <summary>
        /// Static, so every instance of this page shares one service object.
        /// </summary>
        private static readonly GenericPersonnelDataService _genericPersonnelDataService = new GenericPersonnelDataService();

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            IsLoading(true);

            // Text?.Trim() yields null for a field whose Text is null instead of throwing. State
            // stores the selected item's long name and the position stores its id, and both are
            // null when nothing is selected.
            var genericPersonnel = new GenericPersonnel
            {
                GenericPersonnelId = _genericPersonnelId,
                FirstName = TxtFirstName.Text?.Trim(),
                MiddleName = TxtMiddleName.Text?.Trim(),
                LastName = TxtLastName.Text?.Trim(),
                BirthDate = dtpDateOfBirth.Date,
                Email = TxtEmail.Text?.Trim(),
                CellPhone = TxtCellPhoneNo.Text?.Trim(),
                Address = TxtStreetAddress.Text?.Trim(),
                City = TxtCity.Text?.Trim(),
                State = (DdlState.SelectedItem as State)?.LongName,
                ZipCode = TxtZip.Text?.Trim(),
                GenericPersonnelPositionId = (DdlPosition.SelectedItem as GenericPersonnelPosition)
                    ?.GenericPersonnelPositionId,
                IsSubjectToCriminalRecordCheck = SwitchCriminal.IsToggled,
                SSSNo = TxtSSS.Text?.Trim(),
                Tin = TxtTaxId.Text?.Trim(),
                DriversLicenseNo = TxtDriverNo.Text?.Trim(),
                OtherIdNo = TxtAnyIdNo.Text?.Trim(),
                PhysicalExamDate = dtpPhysicalDate.Date,
                TBTestDate = dtpTBTestDate.Date,
                UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"])
            };

            // Each service call runs on a worker thread through Task.Run, so the UI thread is not
            // blocked while awaiting it.
            string result;
            // With no picture path, the service gets a null stream; otherwise the file at that
            // path is opened read-only and passed in.
            if (string.IsNullOrEmpty(_imgLocation))
                result = await Task.Run(() => _genericPersonnelDataService.PostUpdateGenericPersonnelWithImage(genericPersonnel, null));
            else
            {
                var fs = new FileStream(_imgLocation, FileMode.Open, FileAccess.Read);
                result = await Task.Run(() => _genericPersonnelDataService.PostUpdateGenericPersonnelWithImage(genericPersonnel, fs));
            }

            // Any non-empty reply counts as an error; the loading state is cleared only on this
            // path, before the alert.
            if (result.Any())
            {
                IsLoading(false);
                await DisplayAlert("Error!", "Error updating general information", "Ok");
                return;
            }

            await DisplayAlert("Success!", "General information updated", "Ok");
            await Navigation.PopAsync();
        }
    }
}
