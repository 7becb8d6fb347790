/*
 * Holds a facility incident report: incident type flags, injury and event flags, a narrative,
 * medical treatment, review, and for each party notified a flag with a combined name-and-telephone
 * text. FacilityResidentIds ties one report to any number of residents. The id constructor also
 * creates a data service and an empty incident collection, stores a facility id and calls GetAll,
 * so the object doubles as a loader for a facility's incidents. It implements
 * INotifyPropertyChanged through a private helper, and its auto-properties raise nothing.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms.Internals;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace JaldaRix.Core.Model
{
    [Preserve(AllMembers = true)]
    public class FacilityResidentIncident : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Created only by the id constructor, so on an instance made with the parameterless
        /// constructor it stays null.
        /// </summary>
        private Service.FacilityResidentIncidentDataService webAPIService;
        /// <summary>
        /// Collection meant for a facility's incidents; it exists only on loader instances and is
        /// null otherwise.
        /// </summary>
        private ObservableCollection<FacilityResidentIncident> _incidents;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The facility the loader instance targets, separate from the report's own public
        /// FacilityId.
        /// </summary>
        private int _facilityId { get; set; }
        public int FacilityResidentIncidentId { get; set; }        
        public int FacilityId { get; set; }
        public string ShortDescription { get; set; }
        /// <summary>
        /// The Type* flags mark incident categories. TypeAggressiveAct and TypeAllegedViolation
        /// have finer sub-flags after them, and nothing here stops several flags being set at once.
        /// </summary>
        public bool TypeUnauthorizedAbsence { get; set; }
        public bool TypeAggressiveAct { get; set; }
        public bool TypeAggressiveActAnother { get; set; }
        public bool TypeAggressiveActStaff { get; set; }
        public bool TypeAggressiveActFamily { get; set; }
        public bool TypeAllegedViolation { get; set; }
        public bool TypeAllegedSexual { get; set; }
        public bool TypeAllegedPhysical { get; set; }
        public bool TypeAllegedPsycho { get; set; }
        public bool TypeAllegedFinancial { get; set; }
        public bool TypeAllegedNeglect { get; set; }
        public bool TypeAllegedRape { get; set; }
        public bool TypeAllegedPregnancy { get; set; }
        public bool TypeAllegedSuicide { get; set; }
        public bool TypeAllegedOther { get; set; }
        public bool InjuryAccident { get; set; }
        public bool InjuryUnknown { get; set; }
        public bool InjuryFromAnother { get; set; }
        public bool InjuryFromBehavior { get; set; }
        public bool Epidemic { get; set; }
        public bool Hospitalization { get; set; }
        public bool MedicalEmergency { get; set; }
        public bool OtherSecual { get; set; }
        public bool Theft { get; set; }
        public bool Fire { get; set; }
        public bool PropertyDamage { get; set; }
        public bool Other { get; set; }
        public string DescribeEvent { get; set; }
        public string PersonsObserverTheIncident { get; set; }
        public string ImmediateActionTaken { get; set; }
        public bool IsMedicalTreatmentNecesary { get; set; }
        public string MedicalTreatmentNature { get; set; }
        public string WhereAdministered { get; set; }
        public string AdministeredBy { get; set; }
        public string FollowUpTreatment { get; set; }
        public string ActionTaken { get; set; }
        public string LicenseeSupervisorComments { get; set; }
        public int? GenericPersonnelPhysicianId { get; set; }
        public GenericPersonnel GenericPersonnelPhysician { get; set; }
        public string SubmittedBy { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public string ReviewedBy { get; set; }
        public DateTime? ReviewedDate { get; set; }
        public bool IsLicensing { get; set; }
        /// <summary>
        /// Each notified party pairs a flag with one free-text field that holds both name and
        /// telephone, whereas DeathReport splits name and number.
        /// </summary>
        public string LicensingNameAndTel { get; set; }
        public bool IsAdultProtectiveServices { get; set; }
        public string AdultProtectiveServicesNameAndTel { get; set; }
        public bool IsLongTermCare { get; set; }
        public string LongTermCareNameAndTel { get; set; }
        public bool IsParent { get; set; }
        public string ParentNameAndTel { get; set; }
        public bool IsLawEnforcement { get; set; }
        public string LawEnforcementNameAndTel { get; set; }
        public bool IsPlacementAgency { get; set; }
        public string PlacementAgencyNameAndTel { get; set; }
        public string StrCreatedByUser { get; set; }
        public string StrCreatedDate { get; set; }
        public string StrUpdatedByUser { get; set; }
        public string StrUpdatedDate { get; set; }
        /// <summary>
        /// Resident ids involved in the incident. It is null until assigned, so callers must check
        /// before enumerating.
        /// </summary>
        public List<int> FacilityResidentIds { get; set; }
        public int UpdatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }

        public FacilityResidentIncident()
        {

        }

        /// <summary>
        /// Sets the service, the collection and the facility id before calling GetAll. Because
        /// GetAll is async void, the constructor does not wait for it, and an exception thrown
        /// inside it cannot be caught by the caller.
        /// </summary>
        public FacilityResidentIncident(int id)
        {            
            webAPIService = new Service.FacilityResidentIncidentDataService();
            _incidents = new ObservableCollection<FacilityResidentIncident>();      
            _facilityId = id;
            GetAll();  
        }

        async void GetAll()
        {
        }

        void RaisepropertyChanged(string propertyName)
        {
            // The null check avoids a NullReferenceException when nothing is subscribed to
            // PropertyChanged.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
