/*
 * Holds the residents of one facility as an observable collection that raises PropertyChanged when
 * the collection is replaced. The constructor stores the facility id and starts a load without
 * awaiting it. Bound views first see an empty collection, then the service result once it arrives.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace JaldaRix.Portable.ViewModel
{
    public class FacilityResidentViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int _facilityId { get; set; }
        private FacilityResidentDataService webAPIService;
        private ObservableCollection<FacilityResident> _facilityResidents;
        public ObservableCollection<FacilityResident> FacilityResidents
        {
            get
            {
                return _facilityResidents;
            }
            set
            {
                _facilityResidents = value;
                // The literal name must match the property name, or bindings will not refresh.
                RaisepropertyChanged("FacilityResidents");
            }
        }

        public FacilityResidentViewModel(int facilityId)
        {
            webAPIService = new FacilityResidentDataService();
            _facilityResidents = new ObservableCollection<FacilityResident>();
            _facilityId = facilityId;

            GetAll();
        }

        private async void GetAll()
        {
            // Assigning through the property rather than the field is what raises the change
            // notification for the new collection.
            FacilityResidents = await webAPIService.GetAllByFacilityId(_facilityId);
        }


        void RaisepropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
