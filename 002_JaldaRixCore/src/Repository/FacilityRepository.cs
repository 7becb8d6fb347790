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

            var facility = JsonConvert.DeserializeObject<List<Facility>>(json);

            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return facility;
            }
        }
        public async Task<List<FacilityRoom>> GetAllRooms(int facilityId)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/Facility/GetAllRooms/{facilityId}");
            string json = await response.Content.ReadAsStringAsync();

            var facilityroom = JsonConvert.DeserializeObject<List<FacilityRoom>>(json);

            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return facilityroom;
            }
        }

        public async Task<List<GenericPersonnel>> GetAllPhysician()
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/Facility/GetAllPhysician/");
            string json = await response.Content.ReadAsStringAsync();

            var physician = JsonConvert.DeserializeObject<List<GenericPersonnel>>(json);

            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return physician;
            }
        }

        public async Task<List<State>> GetAllStates()
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/Facility/GetAllStates/");
            string json = await response.Content.ReadAsStringAsync();

            var states = JsonConvert.DeserializeObject<List<State>>(json);

            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return states;
            }
        }

        public async Task<string> SetDefaultFacility(int facilityId, int userId)
        {
            System.Net.Http.HttpResponseMessage response = await RestClient.GetClientInstance().GetAsync($"api/Facility/SetDefaultFacility/{facilityId}/{userId}");
            string json = await response.Content.ReadAsStringAsync();
            return json;
        }
    }
}
