/*
 * Shows the first of four incident steps: the facility's residents load in the background, and any
 * ids passed in arrive pre-checked. The constructor stores the facility and prior selection, then
 * starts loading. The add button collects the checked residents, makes sure an incident object
 * exists in the application properties, and opens the second step with the new id list. The list
 * and the collection the button reads hold the same resident objects, so RowCheck changes made
 * through the list are seen there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Incident
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentAdd1 : ContentPage
    {
        private int _facilityId;
        private FacilityResidentDataService _service = new FacilityResidentDataService();
        public ObservableCollection<FacilityResident> _residents;
        /// <summary>
        /// Null means no prior selection, so the RowCheck values from the service are left
        /// unchanged.
        /// </summary>
        private List<int> _selectedResidentdIds;

        public IncidentAdd1(List<int> selectedResidentdIds, int facilityId, bool isEdit)
        {
            InitializeComponent();
            _residents = new ObservableCollection<FacilityResident>();
            if (isEdit)
            {
                this.Title = "Edit Incident - Step 1 of 4";
            }
            _facilityId = facilityId;
            _selectedResidentdIds = selectedResidentdIds;
            // LoadData is async void, so the constructor returns before data arrives while the
            // busy indicator covers the wait.
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            // Runs the service call off the UI thread, passing the user id stored in the
            // application properties.
            var data = await Task.Run(() =>
            {
                return _service.GetAllFacilityResidentByFacilityId(_facilityId,
                    Convert.ToInt32(Application.Current.Properties["UserId"]));
            });

            // A null result replaces the whole main page with the login page and stops loading.
            if (data == null)
            {
                Application.Current.MainPage = new Login();
                return;
            }

            foreach (var model in data)
            {
                if (_selectedResidentdIds != null)
                {
                    // With selected ids {3, 7}, resident 7 is checked and resident 5 is unchecked.
                    if (_selectedResidentdIds.Where(i => i == model.FacilityResidentId).Any())
                    {
                        model.RowCheck = true;
                    }
                    else
                    {
                        model.RowCheck = false;
                    }
                }
            }
            // Wraps the same resident objects, so the add button reads the checks shown in the
            // list.
            _residents = new ObservableCollection<FacilityResident>(data);

            listView.ItemsSource = data;
            if (data != null)
            {
                if (data.Count == 0)
                {
                    lblNoData.IsVisible = true;
                }
            }

            BusyIndicator.IsBusy = false;
        }

        private void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
        }

        private void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
        }

        private void CheckBox_OnCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
        }

        private async void imgAddAction_OnClicked(object sender, EventArgs e)
        {
            // Rebuilt on each press, so unchecked residents drop out; the list is empty if none
            // are checked.
            _selectedResidentdIds = new List<int>();
            foreach (FacilityResident resident in _residents)
            {
                if (resident.RowCheck)
                {
                    _selectedResidentdIds.Add(resident.FacilityResidentId);
                }
            }

            // An incident is created only when the key is missing or null, so an existing one
            // carries over to later steps.
            if (Application.Current.Properties.ContainsKey("Incident"))
            {
                if (Application.Current.Properties["Incident"] == null)
                {
                    Application.Current.Properties["Incident"] = new FacilityResidentIncident();
                }
            }
            else
            {
                Application.Current.Properties["Incident"] = new FacilityResidentIncident();
            }
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(
                new IncidentAdd2(_selectedResidentdIds, _facilityId));
        }

        private void BindableObject_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
    }
}
