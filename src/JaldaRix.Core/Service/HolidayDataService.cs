/*
 * Pages, fetches, deletes and saves a facility's holidays. Each method makes one awaited call on a
 * static repository that all instances share.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class HolidayDataService
    {
        private static HolidayRepository _repository = new HolidayRepository();

        /// <summary>
        /// page, pageSize and facilityId are forwarded unchecked in this order.
        /// </summary>
        public async Task<List<Holiday>> GetAllHoliday(int page, int pageSize, int facilityId)
        {
            return await _repository.GetAllHoliday(page, pageSize, facilityId);

        }

        public async Task<Holiday> GetById(int holidayId)
        {
            return await _repository.GetById(holidayId);
        }

        public async Task<string> Delete(int holidayId, int updatedById)
        {
            return await _repository.Delete(holidayId, updatedById);
        }

        /// <summary>
        /// The holiday object is sent to the repository as it is, and the string result is returned
        /// unread.
        /// </summary>
        public async Task<string> Save(Holiday f)
        {
            return await _repository.Save(f);
        }
    }
}
