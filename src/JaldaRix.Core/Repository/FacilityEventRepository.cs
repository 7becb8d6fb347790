using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using JaldaRix.Core.Annotations;

namespace JaldaRix.Core.Repository
{
    public class FacilityEventRepository : BaseRepository
    {
        public FacilityEventRepository()
        {
        }
        public async Task<List<FacilityEvent>> GetAllEvents(int userId, int facilityId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/FacilityEvent/GetAllEvents/" + userId + "/" + facilityId + "/");
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (!getResponseJobj.StartsWith("["))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<List<FacilityEvent>>(getResponseJobj);
                return data;

            }
        }


        public async Task<List<FacilityEvent>> GetAllEventsOnChange(int userId, int facilityId, string start, string end)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/FacilityEvent/GetAllEventsOnChange/" + userId + "/" + facilityId + "/" + start + "/" + end + "/");
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (!getResponseJobj.StartsWith("["))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<List<FacilityEvent>>(getResponseJobj);
                return data;

            }
        }



        public async Task<List<FacilityEvent>> GetAllByFacilityId(int page, int pageSize, int facilityId, bool isToday)
        {
            try
            {
                var getResponseString = await RestClient.GetClientInstance().GetAsync("api/FacilityEvent/GetAllByFacilityId/" + page + "/" + pageSize + "/" + facilityId + "/" + isToday);
                var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<List<FacilityEvent>>(getResponseJobj);
                if (!getResponseJobj.StartsWith("["))
                {
                    return null;
                }
                else
                {
                    return data;

                }
            }
            catch(Exception ex)
            {
                return null;
            }

        }
        [ItemNotNull]
        public async Task<string> Save(FacilityEvent f)
        {
            var json = JsonConvert.SerializeObject(f);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var postResponseString = await RestClient.GetClientInstance().PostAsync("api/FacilityEvent/Save/", content);
            var postResponseJobj = await postResponseString.Content.ReadAsStringAsync();
            var postResponseJsonObj = JsonConvert.DeserializeObject<string>(postResponseJobj);
            return postResponseJsonObj;
        }

        public async Task<string> Delete(int facilityEventId, int updatedById)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/FacilityEvent/GetDelete/" + facilityEventId + "/" + updatedById);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                return "error";

            }
            return string.Empty;
        }

    }
}
