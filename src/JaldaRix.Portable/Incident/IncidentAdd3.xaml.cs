/*
 * Third of four steps for entering an incident (the edit title says so). It takes the in-progress
 * incident from the application's Properties store under "Incident", binds the page to it and
 * fills the physician picker in the background. On continuing, it copies the physician's id onto
 * the incident, stores the incident back under the same key and pushes the fourth step, passing
 * the resident ids and facility id through unchanged.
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
    public partial class IncidentAdd3 : ContentPage
    {
        private readonly FacilityDataService _dataServiceFacility = new FacilityDataService();
        private readonly FacilityResidentIncidentDataService _service = new FacilityResidentIncidentDataService();
        private FacilityResidentIncident _incident;
        private int _facilityId;
        private List<int> _selectedResidentdIds;

        public IncidentAdd3(List<int> facilityResidentIds, int facilityId)
        {
            InitializeComponent();

            // The cast and lookup throw if the key is missing or holds another type.
            _incident = (FacilityResidentIncident) Application.Current.Properties["Incident"];
            
            // The date is only defaulted when empty, so coming back to this step keeps the earlier
            // value.
            if (_incident.SubmittedDate == null)
            {
                _incident.SubmittedDate = DateTime.Now;
            }

            if (_incident.FacilityResidentIncidentId > 0)
            {
                Title = "Edit Incident - Step 3 of 4";
            }

            BindingContext = _incident;
            _facilityId = facilityId;
            _selectedResidentdIds = facilityResidentIds;

            LoadData();
        }

        /// <summary>
        /// The constructor does not wait for this, so the picker fills after the page appears.
        /// </summary>
        private async void LoadData()
        {
            var physicians = await Task.Run(() => _dataServiceFacility.GetAllPhysician());

            DdlPhysician.ItemsSource = physicians;
            DdlPhysician.ItemDisplayBinding = new Binding("FullName");


            // If no physician has the stored id, nothing is selected; SingleOrDefault throws if
            // two share it.
            if (_incident.GenericPersonnelPhysicianId != null)
            {
                DdlPhysician.SelectedItem =
                    physicians.SingleOrDefault(i => i.GenericPersonnelId == _incident.GenericPersonnelPhysicianId);
            }
        }

        private async void imgAddAction_OnClicked(object sender, EventArgs e)
        {

            // The id is only overwritten when a physician object is set, so a stored id is kept
            // otherwise.
            if (_incident.GenericPersonnelPhysician != null)
            {
                _incident.GenericPersonnelPhysicianId = _incident.GenericPersonnelPhysician.GenericPersonnelId;
            }

            Application.Current.Properties["Incident"] = _incident;
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new IncidentAdd4(_selectedResidentdIds, _facilityId));
        }
    }
}
