/*
 * Loads and saves the death report for the resident in `_residentId` on this page. `GetData`
 * fetches the report and the physician list off the UI thread, fills the physician picker and
 * binds the page to the report. When no report exists, it binds a new empty one.
 * `BtnUpdate_OnClicked` then fills in the user, resident and physician ids on that same bound
 * object, posts it, and closes the page on success.
 */
#region Usings

using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace JaldaRix.Portable.Franchisee.DeathReport
{
    public partial class PageDeathReport : ContentPage
    {
        #region Custom Methods

        private async void GetData()
        {
            BusyIndicator.IsVisible = true;
            BusyIndicator.IsBusy = true;

            // Each load runs on a worker thread; execution resumes on the UI thread, so the
            // controls below can be set directly.
            _deathReport = await Task.Run(() => _deathReportDataService.GetByResidentId(_residentId));

            var physicians = await Task.Run(() => _dataServiceFacility.GetAllPhysician());

            DdlPhysician.ItemsSource = physicians;
            DdlPhysician.ItemDisplayBinding = new Binding("FullName");

            if (_deathReport != null)
            {
                if (_deathReport.FacilityPersonnelPhysicianId.HasValue)
                {
                    // SingleOrDefault leaves the picker empty when no physician has the stored id
                    // and throws when several share it.
                    DdlPhysician.SelectedItem =
                        physicians.SingleOrDefault(i => i.GenericPersonnelId ==
                                                        _deathReport.FacilityPersonnelPhysicianId);
                }

                // Only an already saved report offers the PDF download.
                BtnDownLoadPDF.IsVisible = true;
                BtnDownLoadPDF.Text = "DOWNLOAD PDF";
                BtnDownLoadPDF.BackgroundColor = Color.DarkGray;

                lblUpdatedDate.Text = _deathReport.StrUpdatedDate;
                lblUpdatedByUser.Text = $"Updated By: {_deathReport.StrUpdatedByUser}";
            }
            else
            {
                _deathReport = new Core.Model.DeathReport();
                lblUpdatedDate.Text = "Updated Date: N/A";
                lblUpdatedByUser.Text = "Updated By: N/A";
            }

            // Set last so the bindings see either the loaded report or the new blank one.
            BindingContext = _deathReport;

            BusyIndicator.IsVisible = false;
            BusyIndicator.IsBusy = false;
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            if (_deathReport.DateOfDeath == null)
            {
                await DisplayAlert("Error", "Please set date of death", "Ok");
                return;
            }

            BusyIndicator.IsVisible = true;
            BusyIndicator.IsBusy = true;

            // The current user id must already be stored in the application properties under
            // "UserId".
            _deathReport.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
            _deathReport.FacilityResidentId = _residentId;

            if (_deathReport.FacilityPersonnelPhysician != null)
            {
                _deathReport.FacilityPersonnelPhysicianId =
                    _deathReport.FacilityPersonnelPhysician.GenericPersonnelId;
            }

            // The picker overrides the id from the attached physician, so a report holding
            // physician 5 with physician 9 picked is saved with 9.
            if (DdlPhysician.SelectedIndex >= 0)
            {
                _deathReport.FacilityPersonnelPhysicianId =
                    (DdlPhysician.SelectedItem as GenericPersonnel)?.GenericPersonnelId;
            }

            var error = await _deathReportDataService.PostSave(_deathReport);
            // Any returned error message aborts the save and keeps the page open for another try.
            if (error.Any())
            {
                await DisplayAlert("", "Error saving, please contact system administrator", "OK");
                BusyIndicator.IsVisible = false;
                BusyIndicator.IsBusy = false;
                return;
            }

            await DisplayAlert("Success!", "Death Report Saved", "Ok");
            await Navigation.PopAsync();

            BusyIndicator.IsVisible = false;
            BusyIndicator.IsBusy = false;
        }

        #endregion
    }
}
