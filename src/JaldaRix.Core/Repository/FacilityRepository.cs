/*
 * Reads facility lookups from a web API, including a user's facilities, a facility's rooms,
 * physicians and states, and sets a user's default facility. Every method makes one GET request
 * through RestClient.GetClientInstance() and reads the body as text. The four list reads return
 * null when that text contains 'error' and otherwise deserialize it into a list with Json.NET. The
 * setter hands back the body unparsed. No method catches exceptions, so network and JSON failures
 * reach the caller.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace JaldaRix.Core.Repository
{
    public class FacilityRepository : BaseRepository
    {
        public async Task<List<Facility>> GetAllByUser(int userId)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
           response = await RestClient.GetClientInstance().GetAsync($"api/Facility/GetAllByUser/{userId}");
            string json = await response.Content.ReadAsStringAsync();


            // All four reads use the same rule: a case-sensitive match of 'error' anywhere in the
            // body, including inside returned data, gives null. The HTTP status code is never
            // examined.
            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<Facility>>(json);
            }
        }
        public async Task<List<FacilityRoom>> GetAllRooms(int facilityId)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/Facility/GetAllRooms/{facilityId}");
            string json = await response.Content.ReadAsStringAsync();


            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<FacilityRoom>>(json);
            }
        }

        public async Task<List<GenericPersonnel>> GetAllPhysician()
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/Facility/GetAllPhysician/");
            string json = await response.Content.ReadAsStringAsync();


            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<GenericPersonnel>>(json);
            }
        }

        public async Task<List<State>> GetAllStates()
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/Facility/GetAllStates/");
            string json = await response.Content.ReadAsStringAsync();


            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<State>>(json);
            }
        }

        /// <summary>
        /// Sends both ids as path segments of a GET request. It returns the response text as is,
        /// with no status check or JSON parsing, so callers must interpret the server's reply
        /// themselves.
        /// </summary>
        public async Task<string> SetDefaultFacility(int facilityId, int userId)
        {
            System.Net.Http.HttpResponseMessage response = await RestClient.GetClientInstance().GetAsync($"api/Facility/SetDefaultFacility/{facilityId}/{userId}");
            return await response.Content.ReadAsStringAsync();
        }
    }
}
