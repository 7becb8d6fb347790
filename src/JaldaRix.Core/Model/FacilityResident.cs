/*
 * Holds one resident's record (identity, demographics, health, contacts, insurance, child
 * placement, billing and daily-living counts). When built with a facility id, it also serves as a
 * bindable source for that facility's residents. The facilityId constructor creates a
 * FacilityResidentDataService, seeds FacilityResidents with an empty collection and starts GetAll.
 * GetAll's result later replaces the collection through the property setter, which raises
 * PropertyChanged for bindings. Records made with the parameterless constructor have no service
 * and no collection. A few read-only properties format values for display: the admitted date, the
 * activity totals and the done percentage.
 */
using JaldaRix.Core.Service;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms.Internals;


namespace JaldaRix.Core.Model
{
    /// <summary>
    /// Tells the Xamarin linker to keep every member of this class even when no code refers to it
    /// directly, so properties reached only by binding or reflection are not stripped.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class FacilityResident: INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the facilityId constructor and null on records built with the parameterless
        /// one, so GetAll can run only from that constructor.
        /// </summary>
        private FacilityResidentDataService webAPIService;
        /// <summary>
        /// Holds the facility whose residents GetAll loads; it is separate from the public
        /// FacilityId, which describes this record itself.
        /// </summary>
        private int _facilityId { get; set; }
        private ObservableCollection<FacilityResident> _facilityResidents;
        /// <summary>
        /// Replacing the whole collection raises PropertyChanged, so bindings pick up the list
        /// GetAll returns; adding or removing items notifies through the ObservableCollection
        /// itself, not through this setter.
        /// </summary>
        public ObservableCollection<FacilityResident> FacilityResidents
        {
            get
            {
                return _facilityResidents;
            }
            set
            {
                _facilityResidents = value;
                RaisepropertyChanged("FacilityResidents");
            }
        }

        /// <summary>
        /// Raised only by the FacilityResidents setter; all other properties change without
        /// notifying bindings.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public int FacilityResidentId { get; set; }
        public int FacilityId { get; set; }
        public string FullName { get; set; }
        public string Address { get; set; }
        public string CellPhone { get; set; }
        public string Email { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public DateTime BirthDate { get; set; }
        public bool IsMale { get; set; }
        public bool IsPoaSwitch { get; set; }
        public bool IsDoNotContact { get; set; }
        public int? FacilityResidentPharmacyListId { get; set; }
        public int UpdatedById { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Pre-formatted text set from outside; this class does not derive it from AdmittedDate,
        /// unlike AdmittedDateString.
        /// </summary>
        public string StrAdmittedDate { get; set; }
        /// <summary>
        /// Stored as given; it is not computed from BirthDate here, so the two can disagree.
        /// </summary>
        public int Age { get; set; }
        /// <summary>
        /// Gives AdmittedDate as a two-digit month and day and a four-digit year, with the current
        /// culture's date separator in place of each slash, or "N/A" when the date is null.
        /// </summary>
        public string AdmittedDateString
        {
            get
            {
                if (AdmittedDate.HasValue)
                {
                    return AdmittedDate.Value.ToString("MM/dd/yyyy");
                }
                return "N/A";
            }
        }
        public DateTime? AdmittedDate { get; set; }
        public TimeSpan? DateAdmmitedTime { get; set; }
        public DateTime? LeftDate { get; set; }
        public TimeSpan? LeftDateTime { get; set; }


        //Demographic
        public string MaritalStatus { get; set; }
        public string SSSNo { get; set; }
        public string Telepehone { get; set; }
        public string Sex { get; set; }
        public DateTime? DischargeDate { get; set; }
        public string Height { get; set; }
        public string Weight { get; set; }
        public string AddressForwarding { get; set; }
        public string Race { get; set; }
        public string Language { get; set; }
        public string Religion { get; set; }
        public string PublicImagePath { get; set; }

        //Health
        public bool IsAmbulatory { get; set; }
        public bool IsNonAmbulatory { get; set; }
        public bool IsBedRidden { get; set; }
        public string Ambulatory { get; set; }
        public string AmbulatoryStatus { get; set; }
        public string Bedridden { get; set; }

        public string MedicalRecordNo { get; set; }
        public string BloodPressure { get; set; }
        public string Physician { get; set; }
        public string HealthHistory { get; set; }
        public string PhysicalDisablityRemarks { get; set; }
        public string MentalConditionRemarks { get; set; }
        public string SocialActivityRemarks { get; set; }


        public string HealthRemarks { get; set; }

        //Personal
        public string Street { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string Apt { get; set; }
        public string ReasonForLeavingFacility { get; set; }
        public string AddressPriorToAdmission { get; set; }
        //Guarantor
        public bool IsBillSwitch { get; set; }
        //Contact 1
        public string Contact1City { get; set; }
        public string Contact1ZipCode { get; set; }
        public string Contact1State { get; set; }
        public string Contact1Email { get; set; }
        public bool IsBillSwitchContact2 { get; set; }
        public string Contact1Name { get; set; }
        public string Contact1Address { get; set; }
        public string Contact1Phone { get; set; }
        public string Contact1CellPhone { get; set; }
        public string Contact1Relationship { get; set; }

        //Contact 2
        public string Contact2Name { get; set; }
        public string Contact2Address { get; set; }
        public string Contact2Phone { get; set; }
        public string Contact2CellPhone { get; set; }
        public string Contact2City { get; set; }
        public string Contact2ZipCode { get; set; }
        public string Contact2State { get; set; }
        public string Contact2Email { get; set; }
        public string Contact2Relationship { get; set; }

        //Care Professional's
        public string PhysicianName { get; set; }
        public string PhysicianAddress { get; set; }
        public string PhysicianPhone { get; set; }

        //Insurance
        public string Insurance1Name { get; set; }
        public string Insurance1No { get; set; }
        public string Insurance2Name { get; set; }
        public string Insurance2No { get; set; }
        public string GuarantorName { get; set; }
        public string GuarantorAddress { get; set; }
        public string PhysicianNotMapped { get; set; }
        public string ChildNotMapped { get; set; }
        public string ReceiveCallNotMapped { get; set; }
        public int? FacilityRoomId { get; set; }

        //Child
        public string Child { get; set; }
        public string ChildNearestRelativeName { get; set; }
        public string ChildNearestRelativePhoneNo { get; set; }
        public string ChildNearestRelativeRelationship { get; set; }
        public string ParentsNameAndAddress { get; set; }
        public string ParentsTelNo { get; set; }
        public string ChildCourtStatus { get; set; }
        public string VisitationRestrictions { get; set; }
        public string ReceiveCall { get; set; }
        public string MakeReceiveCallsRestriction { get; set; }
        public string UpdateRemarks { get; set; }

        //Other Details
        public decimal MonthlyRate { get; set; }
        public decimal DailyRateThisMonth { get; set; }
        public bool IsPrivatePayment { get; set; }
        public bool IsMedicalBilling { get; set; }
        public bool IsLongTermCareInsurance { get; set; }
        public string MedicareNumber { get; set; }
        public int? GenericPersonnelPhysicianId { get; set; }


        public bool IsChild { get; set; }
        public bool IsMakeReceiveCalls { get; set; }
        public Facility Facility { get; set; }

        public string FacilityAddress { get; set; }

        public string FacilityPhone { get; set; }
        public FacilityRoom FacilityRoom { get; set; }
        public bool RowCheck { get; set; }
        //Diagnosis
        public string PrimaryDiagnosis { get; set; }
        public string SecondaryDiagnosis { get; set; }


        public string StrBirthDate { get; set; }


        //For non mapped columns
        public string SexNotMapped { get; set; }
        public string AmbulatoryNotMapped { get; set; }
        public string BedriddenNotMapped { get; set; }




        public string DateOfDeath { get; set; }
        public bool IsALW { get; set; }
        public string CINNo { get; set; }
        public string TierLevel { get; set; }
        public string CareCoordinatingAgency { get; set; }


        //activity of daily living
        public int ActivityTodoCount { get; set; }
        public int ActivityDoneCount { get; set; }

        /// <summary>
        /// Builds a label of done over done plus to-do; for 3 done and 2 to-do it reads "Activities
        /// of Daily Living: 3/5". The sum is a decimal converted from an int, so it prints with no
        /// decimal places.
        /// </summary>
        public string TotalActivities
        {
            get
            {
                decimal total = ActivityDoneCount + ActivityTodoCount;

                return $"Activities of Daily Living: {ActivityDoneCount}/{total}";
            }
        }

        /// <summary>
        /// The same sum used as the denominator in TotalActivities, returned as an int.
        /// </summary>
        public int TotalActivitiesCount
        {
            get
            {
                return ActivityDoneCount + ActivityTodoCount;
            }
        }

        /// <summary>
        /// Returns the share of activities done, scaled to 0–100 when both counts are non-negative;
        /// 1 done and 2 to-do gives 1/3 × 100 ≈ 33.33, left unrounded at full decimal precision.
        /// </summary>
        public decimal ActivitiesDonePercentage
        {
            get
            {
                decimal total = ActivityDoneCount + ActivityTodoCount;

                // With no activities at all this returns 0 instead of dividing, since decimal
                // division by zero would throw DivideByZeroException.
                if (total > 0)
                {
                    decimal doneToTotal = (decimal)ActivityDoneCount / total;

                    decimal totalPercentage = doneToTotal * 100;
                    return totalPercentage;
                }
                return 0;
            }
        }



        /// <summary>
        /// Leaves the service and FacilityResidents null; only the public properties are meant to
        /// be filled.
        /// </summary>
        public FacilityResident()
        {

        }
        /// <summary>
        /// The order matters: the service and the facility id must be set before GetAll reads them.
        /// The empty collection gives bindings a non-null list until the fetch finishes, and the
        /// constructor returns before any data arrives.
        /// </summary>
        public FacilityResident(int facilityId)
        {
            webAPIService = new FacilityResidentDataService();
            _facilityResidents = new ObservableCollection<FacilityResident>();
            _facilityId = facilityId;
            GetAll();
        }

        /// <summary>
        /// Awaits the service's list for _facilityId and assigns it through the property so
        /// PropertyChanged fires; being async void, it cannot be awaited, so that event is the only
        /// signal that the list has arrived.
        /// </summary>
        private async void GetAll()
        {
            FacilityResidents = await webAPIService.GetAllByFacilityId(_facilityId);

        }

        /// <summary>
        /// The null-conditional call does nothing when no handler is attached.
        /// </summary>
        private void RaisepropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


    }
}
