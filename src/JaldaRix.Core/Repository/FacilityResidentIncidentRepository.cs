/*
 * Reads, saves, downloads and deletes resident incident records through a web API, using the
 * client from RestClient.GetClientInstance(). The facility list is checked to be a JSON array and
 * then sorted newest first by UpdatedDate. A single incident is returned only when
 * RestClient.IsErrorRecord reports no error, and SaveIncident posts the incident as UTF-8 JSON.
 * Only GetDownload catches exceptions; the other methods pass network and JSON failures to the
 * caller.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace JaldaRix.Core.Repository
{
    public class FacilityResidentIncidentRepository
    {
        public async Task<List<FacilityResidentIncident>> GetAllByFacility(int facilityId)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();


            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResidentIncident/GetAllByFacility/{facilityId}");
            string json = await response.Content.ReadAsStringAsync();

            // Here the '[' check comes before parsing, so a non-array reply returns null without
            // any deserialization attempt. No try/catch surrounds this method, so a failed request
            // or malformed array throws.
            if (!json.StartsWith("["))
            {
                return null;
            }
            else
            {
                var incidents = JsonConvert.DeserializeObject<List<FacilityResidentIncident>>(json);
                // OrderByDescending puts the largest UpdatedDate first and keeps the server's
                // order for equal dates. For example, incidents updated on days 1, 5 and 3 come
                // back as 5, 3, 1.
                return incidents.OrderByDescending(i => i.UpdatedDate).ToList();
            }


        }

        /// <summary>
        /// Returns the reply decoded as a JSON string without checking the status. Invalid JSON
        /// throws.
        /// </summary>
        public async Task<string> SaveIncident(FacilityResidentIncident f)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            var serializedContent = new System.Net.Http.StringContent(JsonConvert.SerializeObject(f),
                                        Encoding.UTF8,
                                        "application/json");

            response = await RestClient.GetClientInstance().PostAsync("api/FacilityResidentIncident/SaveIncident/", serializedContent);
            string json = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<string>(json);
        }

        public async Task<FacilityResidentIncident> GetById(int facilityResidentIncidentId)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResidentIncident/GetById/{facilityResidentIncidentId}");
            string json = await response.Content.ReadAsStringAsync();

            if (RestClient.IsErrorRecord(response, json))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<FacilityResidentIncident>(json);
            }
        }


        public async Task<string> GetDownload(int facilityResidentIncidentId)
        {
            try
            {
                System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();

                response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResidentIncident/GetDownload/{facilityResidentIncidentId}");
                string json = await response.Content.ReadAsStringAsync();
                // Decoding runs before the 'error' test, so invalid JSON is caught and returns
                // null, as does any body containing 'error'.
                var incident_download = JsonConvert.DeserializeObject<string>(json);

                if (json.Contains("error"))
                {
                    return null;
                }
                else
                {
                    return incident_download;
                }
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public async Task<string> Delete(int facilityResidentIncidentId, int updatedById)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            // This path uses 'Delete' rather than the 'GetDelete' segment used by the appointment
            // and discharge repositories. The result is "error" when the body contains 'error' and
            // an empty string otherwise.
            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResidentIncident/Delete/{facilityResidentIncidentId}/{updatedById}");
            string json = await response.Content.ReadAsStringAsync();

            if (json.Contains("error"))
            {
                return "error";
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
