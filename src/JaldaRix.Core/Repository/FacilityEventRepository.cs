/*
 * Lists, saves and deletes facility events over the web API. Reads come in three forms: all events
 * for a user and facility, events between start and end text values, and a paged list filtered by
 * isToday. Reads return null unless the body is a JSON array; Save posts the model as JSON, and
 * Delete uses a GET.
 */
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
            var response = await RestClient.GetClientInstance().GetAsync("api/FacilityEvent/GetAllEvents/" + userId + "/" + facilityId + "/");
            var json = await response.Content.ReadAsStringAsync();
            if (!json.StartsWith("["))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<FacilityEvent>>(json);

            }
        }


        public async Task<List<FacilityEvent>> GetAllEventsOnChange(int userId, int facilityId, string start, string end)
        {
            // start and end are appended without escaping, so they must not contain slashes or
            // other characters that change the path.
            var response = await RestClient.GetClientInstance().GetAsync("api/FacilityEvent/GetAllEventsOnChange/" + userId + "/" + facilityId + "/" + start + "/" + end + "/");
            var json = await response.Content.ReadAsStringAsync();
            if (!json.StartsWith("["))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<FacilityEvent>>(json);

            }
        }



        /// <summary>
        /// Path order is page, pageSize, facilityId, isToday: page 2, pageSize 20, facility 3 and
        /// true request ".../GetAllByFacilityId/2/20/3/True". Parse failures and request exceptions
        /// both return null.
        /// </summary>
        public async Task<List<FacilityEvent>> GetAllByFacilityId(int page, int pageSize, int facilityId, bool isToday)
        {
            try
            {
                var response = await RestClient.GetClientInstance().GetAsync("api/FacilityEvent/GetAllByFacilityId/" + page + "/" + pageSize + "/" + facilityId + "/" + isToday);
                var json = await response.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<List<FacilityEvent>>(json);
                if (!json.StartsWith("["))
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
        /// <summary>
        /// Returns the server's reply decoded as a JSON string; there is no error test, so a reply
        /// that is not a JSON string throws from JsonConvert and reaches the caller.
        /// </summary>
        [ItemNotNull]
        public async Task<string> Save(FacilityEvent f)
        {
            var json = JsonConvert.SerializeObject(f);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await RestClient.GetClientInstance().PostAsync("api/FacilityEvent/Save/", content);
            var responseJson = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<string>(responseJson);
        }

        /// <summary>
        /// Returns "error" when the reply contains that text and string.Empty otherwise.
        /// </summary>
        public async Task<string> Delete(int facilityEventId, int updatedById)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/FacilityEvent/GetDelete/" + facilityEventId + "/" + updatedById);
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return "error";

            }
            return string.Empty;
        }

    }
}
