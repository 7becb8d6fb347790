/*
 * Holds a resident death report: the death details, the physician, submission and approval, and
 * for each agency or party notified a flag with a name and a number. The class implements
 * INotifyPropertyChanged, but its auto-properties raise nothing themselves; only the private
 * RaisepropertyChanged helper fires the event.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms.Internals;
using Xamarin.Forms;

namespace JaldaRix.Core.Model
{
    [Preserve(AllMembers = true)]
    public class DeathReport : System.ComponentModel.INotifyPropertyChanged
    {        
        public int FacilityResidentDeathReportId { get; set; }
        public int FacilityResidentId { get; set; }
        public DateTime? DateOfDeath { get; set; }   
        /// <summary>
        /// Computed from the device clock on every read, so it is never stored and changes between
        /// reads.
        /// </summary>
        public DateTime DateToday { get { return DateTime.Now; } }
        public string PlaceOfDeath { get; set; }
        public string CauseOfDeath { get; set; }
        public string PriorCondition { get; set; }
        public string ImmediateActionTaken { get; set; }
        public string NatureOfTreatment { get; set; }
        /// <summary>
        /// The physician is carried both as a nullable id and as a GenericPersonnel object; the
        /// class does not keep the two in sync.
        /// </summary>
        public int? FacilityPersonnelPhysicianId { get; set; }
        public GenericPersonnel FacilityPersonnelPhysician { get; set; }
        public bool IsMedicalTreatment { get; set; }
        public string MorticianName { get; set; }
        public string SubmittedBy { get; set; }
        public DateTime? DateSubmitted { get; set; }
        public DateTime? DateApproved { get; set; }
        public string ApprovedBy { get; set; }        
        public bool IsLicensing { get; set; }
        public string LicensingName { get; set; }
        public string LicensingNum { get; set; }
        public bool IsOmbudsman { get; set; }
        public string OmbudsmanName { get; set; }
        public string OmbudsmanNum { get; set; }
        public bool IsLawEnforcement { get; set; }
        public string LawEnforcementName { get; set; }
        public string LawEnforcementNum { get; set; }
        public bool IsProtectiveServices { get; set; }
        public string ProtectiveServicesName { get; set; }
        public string ProtectiveServicesNum { get; set; }
        public bool IsParentGuardian { get; set; }
        public string ParentGuardianName { get; set; }
        public string ParentGuardianNum { get; set; }
        public bool IsPlacementAgency { get; set; }
        public string PlacementAgencyName { get; set; }
        public string PlacementAgencyNum { get; set; }
        public int UpdatedById { get; set; }
        public DateTime UpdatedDate { get; set; }
        public string StrUpdatedDate 
        { 
            get 
            {
                // A year above 2000 counts as set. An unassigned DateTime defaults to year 1, so a
                // report that was never updated shows N/A rather than 01/01/0001.
                if (UpdatedDate.Year > 2000)
                {
                    // The slashes in this format stand for the culture's date separator, so the
                    // text can differ by device locale.
                    return "Last updated date: " + UpdatedDate.ToString("MM/dd/yyyy");
                }
                    
                return "Last updated date: N/A";
            } 
        }
        public string StrUpdatedByUser { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public DeathReport()
        {

        }

        public DeathReport(int id)
        {
        }

        async void GetAll()
        {
        }

        void RaisepropertyChanged(string propertyName)
        {
            // The null check skips raising the event when no handler is subscribed, which would
            // otherwise throw NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
