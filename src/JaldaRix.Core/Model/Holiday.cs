/*
 * A facility holiday record that also pages through its facility's holidays. Each GetData call
 * passes the count of pages already returned (0 at first), a page size of 20 and FacilityId to the
 * data service, so FacilityId must be set first. A returned page advances the count. Once a page
 * comes back null or empty, the instance latches and returns null without calling the service
 * again.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Model
{
    public class Holiday
    {
        Service.HolidayDataService _db = new Service.HolidayDataService();
        private int _loadTriggerCount { get; set; }
        private bool _isNoData { get; set; }
        private int _pageSize = 20;

        public int HolidayId { get; set; }
        public int FacilityId { get; set; }
        public DateTime HolidayDate { get; set; }
        public string Description { get; set; }
        public int UpdatedById { get; set; }

        // The facility's holidays, a page at each call; null once there are no more.
        public async Task<List<Holiday>> GetData()
        {
            if (_isNoData)
            { return null; }

            var data = await Task.Run(() => _db.GetAllHoliday(_loadTriggerCount, _pageSize, FacilityId));

            _isNoData = data == null || data.Count == 0;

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
