/*
 * Serves both as one facility calendar event and as a pager that loads pages of such events for a
 * facility. An instance built with a facility id keeps a page counter and an end-of-data flag.
 * GetRefreshedData resets both and fetches the first page, and each later GetData fetches the next
 * page until an empty one comes back; after that GetData returns null until the next refresh. The
 * pager instance's own IsToday is passed to the service with every request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace JaldaRix.Core.Model
{
    [Serializable]
    [Preserve(AllMembers = true)]
    public class FacilityEvent
    {
        /// <summary>
        /// Each instance creates its own data service, including every event row that comes back in
        /// a list.
        /// </summary>
        Service.FacilityEventDataService _db = new Service.FacilityEventDataService();
        private int? _facilityId;
        /// <summary>
        /// Page counter passed to the service. It starts at 0 and grows by one after each non-empty
        /// page.
        /// </summary>
        private int _loadTriggerCount { get; set; }
        /// <summary>
        /// Set once a fetch returns no rows; from then on GetData returns null without calling the
        /// service.
        /// </summary>
        private bool _isNoData { get; set; }
        private int _pageSize = 20;

        public int FacilityEventId { get; set; }
        public int FacilityId { get; set; }
        public DateTime EventDate { get; set; }
        public DateTime? EventDateTo { get; set; }
        public string StrEventDate { get; set; }
        public string StrEventDateTo { get; set; }
        public string StrIsAllDay { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Title, Detail, StartDate and EndDate are read-only aliases of Description, Start and
        /// End, exposing the same values under other names.
        /// </summary>
        public string Title { get => Description; }
        public string Type { get; set; }
        public bool IsAllDay { get; set; }
        public DateTime StartDate { get => Start; }
        public DateTime EndDate { get => End; }
        public string Color { get; set; }
        public string Detail { get => Description; }
        public bool IsToday { get; set; }
        public int UpdatedById { get; set; }
        public int CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }      

        public FacilityEvent()
        {

        }

        public FacilityEvent(int facilityId)
        {
            _facilityId = facilityId;
        }

        public async Task<List<FacilityEvent>> GetRefreshedData()
        {
            _loadTriggerCount = 0;
            _isNoData = false;

            if (_isNoData)
            { return null; }

            // _facilityId.Value throws InvalidOperationException on an instance made with the
            // parameterless constructor. Task.Run moves the service call off the calling thread.
            var data = await Task.Run(() => _db.GetAllByFacilityId(_loadTriggerCount, _pageSize, _facilityId.Value, IsToday));

            _isNoData = data.Count == 0;

            if (_isNoData)
            {
                return null;
            }
            else
            {
                // Example: after pages 0 and 1 both return rows the counter is 2, so the next
                // GetData asks for page 2 with size 20.
                _loadTriggerCount += 1;
                return data;
            }
        }

        public async Task<List<FacilityEvent>> GetData()
        {
            if (_isNoData)
            { return null; }

            // Uses the counter as left by earlier calls, so calling GetData on a fresh instance
            // also starts at page 0.
            var data = await Task.Run(() => _db.GetAllByFacilityId(_loadTriggerCount, _pageSize, _facilityId.Value, IsToday));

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
