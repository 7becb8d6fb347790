/*
 * Serves both as one staff health screening record and as a pager that loads a staff member's
 * screenings 20 at a time. GetRefreshedData resets the page counter and end-of-data flag and
 * fetches page 0. Each GetData then fetches the next page, and after the first empty page it
 * returns null without calling the service until the next refresh. Paging needs the personnel-id
 * constructor, since both fetch methods read _personnelId.Value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace JaldaRix.Core.Model
{
    public class FacilityPersonnelHealthScreening
    {
        /// <summary>
        /// Each instance, including every record returned in a list, builds its own data service.
        /// </summary>
        Service.FacilityPersonnelHealthScreeningDataService _db = new Service.FacilityPersonnelHealthScreeningDataService();
        private int? _personnelId;
        /// <summary>
        /// Page number sent to the service. It starts at 0 and grows by one after each non-empty
        /// page.
        /// </summary>
        private int _loadTriggerCount { get; set; }
        /// <summary>
        /// Once true, GetData returns null immediately, so an exhausted list costs no further
        /// requests.
        /// </summary>
        private bool _isNoData { get; set; }
        private int _pageSize = 20;

        public int FacilityPersonnelHealthScreeningId { get; set; }
        public int? GenericPersonnelPhysicianId { get; set; }
        public GenericPersonnel GenericPersonnelPhysician { get; set; }
        public int FacilityPersonnelId { get; set; }
        /// <summary>
        /// Two optional physician links sit side by side, one to generic personnel and one to
        /// facility personnel, and the class enforces no choice between them.
        /// </summary>
        public int? FacilityPersonnelPhysicianId { get; set; }
        public string OthersRemarks { get; set; }
        public string EvaluationOfGeneralHealth { get; set; }
        public string EvaluationOfAbilityToPerformWork { get; set; }
        public string HealthCondition { get; set; }
        public string ActionTakenTBTest { get; set; }
        public DateTime? DateOfTBTest { get; set; }
        public bool IsTBPositive { get; set; }
        public bool IsInfants { get; set; }
        public bool IsAdults { get; set; }
        public bool IsElderly { get; set; }
        public bool IsChildren { get; set; }
        public bool IsDevelopmentallyDisabled { get; set; }
        public bool IsMentallyDisordered { get; set; }
        public bool IsPhysicallyHandicapped { get; set; }
        public bool IsDrugAlcoholAddiction { get; set; }
        public bool IsOthers { get; set; }
        public int UpdatedById { get; set; }
        public int CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        /// <summary>
        /// Display strings such as TypeOfPersonsServed and IsTBPositiveEntry sit beside the bool
        /// flags and are not computed from them here.
        /// </summary>
        public string TypeOfPersonsServed { get; set; }
        public string PersonnelName { get; set; }
        public string StrCreatedDate { get; set; }
        public string PersonnelTBTestDate { get; set; }
        public string IsTBPositiveEntry { get; set; }

        public FacilityPersonnelHealthScreening()
        {

        }

        /// <summary>
        /// Stores the staff member whose screenings the pager loads; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public FacilityPersonnelHealthScreening(int personnelId)
        {
            _personnelId = personnelId;
        }

        public async Task<List<FacilityPersonnelHealthScreening>> GetRefreshedData()
        {            
            _loadTriggerCount = 0;
            _isNoData = false;

            if (_isNoData)
            { return null; }

            // Throws InvalidOperationException if no personnel id was given. The call runs on a
            // thread-pool thread through Task.Run.
            var data = await Task.Run(() => _db.GetAllByPersonnelId(_loadTriggerCount, _pageSize, _personnelId.Value));

            _isNoData = data.Count == 0;

            if (_isNoData)
            { 
                return null; 
            }
            else
            {
                // Example: a refresh that returns 20 rows leaves the counter at 1, so the next
                // GetData requests page 1 with size 20.
                _loadTriggerCount += 1;
                return data;
            }            
        }

        public async Task<List<FacilityPersonnelHealthScreening>> GetData()
        {
            if (_isNoData)
            { return null; }

            var data = await Task.Run(() => _db.GetAllByPersonnelId(_loadTriggerCount, _pageSize, _personnelId.Value));

            _isNoData = data.Count == 0;

            if (_isNoData)
            { 
                return null; 
            }
            else
            {
                _loadTriggerCount += 1;
                return data;
            }
        }
    }
}
