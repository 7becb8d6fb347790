/*
 * Fetches every activity log category from the web API and turns the JSON reply into model
 * objects. Only the body text decides the outcome: any reply containing "error" anywhere gives
 * null instead of a list.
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
    public class ActivityLogCategoryRepository : BaseRepository
    {
        public ActivityLogCategoryRepository()
        {
        }

        public async Task<List<ActivityLogCategory>> GetAllActivityLogCategory()
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityLogCategory/");
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<ActivityLogCategory>>(json);
            }
        }
    }
}
