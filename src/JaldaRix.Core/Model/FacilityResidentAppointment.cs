/*
 * Carries one appointment record and also pages through a facility's appointments for a list view.
 * GetData fetches the next page of 20 and advances a counter; GetRefreshedData resets paging and
 * fetches from the start. Once a fetch yields nothing, both return null rather than an empty list,
 * and GetData keeps returning null until a refresh.
 */
using JaldaRix.Core.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Model
{
    public class FacilityResidentAppointment
    {
        private int _loadTriggerCount { get; set; }
        private bool _isNoData { get; set; }
        private int? _facilityId;
        private FacilityResidentAppointmentDataService _db = new FacilityResidentAppointmentDataService();
        private int _pageSize = 20;

        public int FacilityResidentAppointmentId { get; set; }
        public GenericPersonnel GenericPersonnel { get; set; }
        public FacilityResident FacilityResident { get; set; }
        public DateTime AppointmentDate { get; set; }
        public string StrAppointmentDate { get; set; }
        public TimeSpan? AppointmentTime { get; set; }
        public int GenericPersonnelId { get; set; }
        public int FacilityResidentId { get; set; }
        public string UpdateRemarks { get; set; }
        public string Specialist { get; set; }
        public string ResidentName { get; set; }
        public int UpdatedById { get; set; }
        public int CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public bool IsToday { get; set; }
        /// <summary>
        /// Reads the local clock on every access, so two reads can differ.
        /// </summary>
        public DateTime DateToday
        {
            get
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Resets the counter to 0 and clears the end-of-data flag before fetching, so the next
        /// GetData asks for the page after this one.
        /// </summary>
        public async Task<List<FacilityResidentAppointment>> GetRefreshedData()
        {
            _loadTriggerCount = 0;
            _isNoData = false;

            if (_isNoData)
            {
                return null;
            }


            // Requires the facilityId constructor: with the parameterless one _facilityId is null
            // and .Value throws InvalidOperationException. IsToday is read again on each fetch.
            List<FacilityResidentAppointment> Data = await Task.Run(() =>
            {
                return _db.GetAllByFacilityId(_loadTriggerCount, _pageSize, _facilityId.Value, this.IsToday);
            });

            _isNoData = Data.Count == 0 ? true : false;
            if (_isNoData)
            {
                return null;
            }

            _loadTriggerCount++;
            return Data;


        }

        public async Task<List<FacilityResidentAppointment>> GetData()
        {
            if (_isNoData)
            {
                return null;
            }


            List<FacilityResidentAppointment> Data = await Task.Run(() =>
            {
                // Passes the current counter, the page size and IsToday, so the first call sends 0
                // and each later non-empty page moves the counter on by one.
                return _db.GetAllByFacilityId(_loadTriggerCount, _pageSize, _facilityId.Value, this.IsToday);
            });

            // An empty page sets _isNoData, after which the early return skips the service until
            // GetRefreshedData clears it.
            _isNoData = Data.Count == 0 ? true : false;
            if (_isNoData)
            {
                return null;
            }

            // The counter advances only after a non-empty page, so successive calls pass 0, 1, 2
            // in turn.
            _loadTriggerCount++;
            return Data;
        }

        public FacilityResidentAppointment()
        {

        }

        public FacilityResidentAppointment(int facilityId)
        {
            _facilityId = facilityId;

        }
    }
}
