/*
 * Fetches a facility's daily activities for one day value from the FacilityActivity endpoint,
 * passing the day number as given; any body that does not start with "[" returns null instead of a
 * list.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;

namespace JaldaRix.Core.Repository
{
    public class FacilityDailyActivityRepository : BaseRepository
    {
        public async Task<List<FacilityDailyActivity>> GetAllByFacility(int facilityId, int day)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/FacilityActivity/GetAllByFacility/" + facilityId + "/" + day);
            var json = await response.Content.ReadAsStringAsync();
            if (!json.StartsWith("["))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<FacilityDailyActivity>>(json);
            }
        }
    }
}
