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
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityLogCategory/");
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<List<ActivityLogCategory>>(getResponseJobj);
                return data;
            }
        }
    }
}
