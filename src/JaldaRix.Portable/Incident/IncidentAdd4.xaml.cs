/*
 * Finishes an incident wizard by saving or deleting the incident that earlier steps share through
 * Application.Current.Properties["Incident"]. The constructor binds that shared object and shows
 * Delete only for a stored incident. Save fills in facility, updater and resident ids before
 * calling the data service. After a successful save or delete it unwinds the wizard pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Incident
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentAdd4 : ContentPage
    {
	    private FacilityResidentIncident _incident;
	    private int _facilityId;
	    private List<int > _selectedResidentdIds;

	    private FacilityResidentIncidentDataService _service = new FacilityResidentIncidentDataService();
        public IncidentAdd4(List<int> facilityResidentIds, int facilityId)
	    {
		    InitializeComponent();
		    // A positive id means an existing record, so the page switches to edit mode and offers
		    // Delete.
		    _incident = (FacilityResidentIncident)Application.Current.Properties["Incident"];
		    BindingContext = _incident;
		    if (_incident.FacilityResidentIncidentId > 0)
		    {
			    Title = "Edit Incident - Step 4 of 4";
			    BtnDelete.IsVisible = true;
		    }
		    else
		    {
			    BtnDelete.IsVisible = false;
		    }
		    _facilityId = facilityId;
		    _selectedResidentdIds = facilityResidentIds;

	    }

	    private async void BtnAdd_OnClicked(object sender, EventArgs e)
	    {
		    // The facility id is read from app-wide properties, not from the constructor's
		    // facilityId.
		    _incident.FacilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);
		    _incident.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
		    _incident.FacilityResidentIds = _selectedResidentdIds;
		    // Any non-empty returned message counts as failure, but the alert shows fixed text
		    // instead.
		    var message = await _service.SaveIncident(_incident);
		    if (message.Any())
		    {
			    await DisplayAlert("Error!", "Error updating general information", "Ok");
		    }
		    else
		    {
			    // Clearing the shared incident stops a later wizard run from reusing this one.
			    Application.Current.Properties["Incident"] = null;
			    await DisplayAlert("Success!", "Incident Saved", "Ok");
			    // Each pass removes the page just below this one. With the stack [Home, S1, S2,
			    // S3, this], the passes drop S3, S2 and S1, and the pop returns to Home.
			    for (int i = 1; i < 4; i++)
			    {
				    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
			    }

			    await Navigation.PopAsync();
		    }
	    }

	    private async void BtnDelete_OnClicked(object sender, EventArgs e)
	    {
		    var isDelete = await DisplayAlert("Delete", "Do you want to delete this incident?",
			    "Yes", "No");
		    if (isDelete)
		    {
			    BusyIndicator.IsBusy = true;
			    var userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
			    // The delete runs on a thread-pool thread while the busy indicator is shown.
			    var message =
				    await Task.Run(() => _service.Delete(_incident.FacilityResidentIncidentId, userId));
				BusyIndicator.IsBusy = false;
			    if (message.Any())
			    {
				    await DisplayAlert("Error!", message, "Ok");
				    return;
			    }
			    for (int i = 1; i < 4; i++)
			    {
				    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
			    }

			    await Navigation.PopAsync();
			}
		}
		
    }
}
