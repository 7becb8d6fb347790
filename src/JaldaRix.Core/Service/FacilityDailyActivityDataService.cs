/*
 * Fetches a facility's daily activities for a given day through one shared static repository. Both
 * arguments are forwarded unchanged.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityDailyActivityDataService
    {
        private static FacilityDailyActivityRepository _FacilityDailyActivityRepository = new FacilityDailyActivityRepository();


        /// <summary>
        /// day is forwarded as a bare int, with no range check here.
        /// </summary>
        public async Task<List<FacilityDailyActivity>> GetAllByFacility(int facilityId, int day)
        {
            return await _FacilityDailyActivityRepository.GetAllByFacility(facilityId, day);

        }
    }
}
