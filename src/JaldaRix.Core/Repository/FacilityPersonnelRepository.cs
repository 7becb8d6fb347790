/*
 * Fetches facility personnel data from a web API and turns the JSON replies into model objects.
 * Each method sends one GET request through the client from RestClient.GetClientInstance() and
 * reads the whole body as text. It then either deserializes the text with Json.NET or returns
 * null. Each method detects a failed reply in its own way: the personnel list must begin with '[',
 * single records are checked with RestClient.IsErrorRecord, and the positions list is rejected
 * when its text contains 'error'. The class holds no state, so calls need no particular order.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JaldaRix.Core.Repository
{
    public class FacilityPersonnelRepository
    {
        /// <summary>
        /// Only this method catches exceptions. A network, read or JSON failure inside the try
        /// returns null instead of throwing.
        /// </summary>
        public async Task<List<FacilityPersonnel>> GetAllFacilityPersonnelByFacilityId(int facilityId)
        {
            List<FacilityPersonnel> facilityPersonnel;

            try
            {
                System.Net.Http.HttpResponseMessage response = await RestClient.GetClientInstance().GetAsync($"api/FacilityPersonnel/GetAllPersonnelByFacility/{facilityId}");
                string json = await response.Content.ReadAsStringAsync();

                facilityPersonnel = JsonConvert.DeserializeObject<List<FacilityPersonnel>>(json);

                // The body is parsed before this test, so any body whose text doesn't begin with
                // '[' returns null even if it parsed. Leading whitespace counts, so ' [...]' is
                // rejected too.
                if (!json.StartsWith("["))
                {
                    return null;
                }
                else
                {
                    return facilityPersonnel;
                }
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public async Task<FacilityPersonnel> GetFacilityPersonnelFacilityInfo(int facilityPersonnelId)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityPersonnel/GetFacilityPersonnelFacilityInfo/{facilityPersonnelId}");
            string json = await response.Content.ReadAsStringAsync();


            // The response and its text both go to RestClient.IsErrorRecord, and the body is
            // deserialized into one record only when that call reports no error. Nothing here
            // catches exceptions.
            if (RestClient.IsErrorRecord(response, json))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<FacilityPersonnel>(json);
            }
        }

        public async Task<GenericPersonnel> GetGenericPersonnelByFacilityPersonnelId(int facilityPersonnelId)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityPersonnel/GetGenericPersonnelByFacilityPersonnelId/{facilityPersonnelId}");
            string json = await response.Content.ReadAsStringAsync();


            if (RestClient.IsErrorRecord(response, json))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<GenericPersonnel>(json);
            }
        }

        public async Task<List<GenericPersonnelPosition>> GetAllPositions()
        {
            System.Net.Http.HttpResponseMessage response = await RestClient.GetClientInstance().GetAsync($"api/FacilityPersonnel/GetAllPosition/");
            string json = await response.Content.ReadAsStringAsync();


            // This is a case-sensitive substring test on the raw text, so a body with 'error'
            // anywhere, even inside a position's data, returns null. The status code is not
            // checked, and deserialization failures reach the caller.
            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<GenericPersonnelPosition>>(json);
            }
        }
    }
}
