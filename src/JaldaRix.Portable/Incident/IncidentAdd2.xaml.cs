/*
 * Second step of an incident wizard: binds the page to the incident stored in
 * Application.Current.Properties["Incident"], which an earlier step must set before this page is
 * built. The click handler stores that object back under the same key and pushes IncidentAdd3,
 * passing the resident ids and facility id on unchanged.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldaRix.Portable;
using JaldaRix.Core.Service;
using JaldaRix.Core;
using JaldaRix.Core.Model;

namespace JaldaRix.Portable.Incident
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentAdd2 : ContentPage
    {
        FacilityResidentIncidentDataService _service = new FacilityResidentIncidentDataService();
        FacilityResidentIncident _incident;
        private int _facilityId;
        List<int> _selectedResidentdIds;

        public IncidentAdd2(List<int> facilityResidentIds, int facilityId)
        {
            InitializeComponent();
            _incident = (FacilityResidentIncident)Application.Current.Properties["Incident"];
            // A positive id means an existing incident is being edited, so the title changes.
            if (_incident.FacilityResidentIncidentId > 0)
            {
                Title = "Edit Incident - Step 2 of 4";
            }
            BindingContext = _incident;
            _facilityId = facilityId;
            _selectedResidentdIds = facilityResidentIds;
        }

        private async void imgAddAction_OnClicked(object sender, EventArgs e)
        {
            // The next step reads the incident back from this same key.
            Application.Current.Properties["Incident"] = this._incident;
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new IncidentAdd3(_selectedResidentdIds, _facilityId));
        }
    }
}
