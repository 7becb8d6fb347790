/*
 * Lists, saves, deletes and downloads resident discharge records through a web API, using the
 * client from RestClient.GetClientInstance(). The paged list read and the download read catch all
 * exceptions and return null, while Save and Delete let failures propagate. Save posts the record
 * as UTF-8 JSON and decodes the reply as a JSON string. Delete maps the reply to "error" or an
 * empty string, and GetDownload returns a single string decoded from the body.
 */
using JaldaRix.Core.Annotations;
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
    public class FacilityResidentDischargeRepository
    {
        public async Task<List<FacilityResidentDischarge>> GetAllByResidentId(int page, int pageSize, int residentId)
        {
            try
            {
                System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();

                // Page, page size and resident id go into the path in that order. A body that
                // doesn't start with '[' yields null even when it parsed, and any exception inside
                // the try also yields null.
                response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResidentDischarge/GetAllByResidentId/{page}/{pageSize}/{residentId}");
                string json = await response.Content.ReadAsStringAsync();
                var discharges = JsonConvert.DeserializeObject<List<FacilityResidentDischarge>>(json);

                if (!json.StartsWith("["))
                {
                    return null;
                }
                else
                {
                    return discharges;
                }
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// The reply body is decoded as a JSON string with no status check. Invalid JSON throws to
        /// the caller.
        /// </summary>
        [ItemNotNull]
        public async Task<string> Save(FacilityResidentDischarge f)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            var serializedContent = new System.Net.Http.StringContent(JsonConvert.SerializeObject(f),
                                        Encoding.UTF8,
                                        "application/json");
            response = await RestClient.GetClientInstance().PostAsync("api/FacilityResidentDischarge/Save/", serializedContent);
            string json = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<string>(json);
        }

        public async Task<string> Delete(int facilityResidentDischargeId, int updatedById)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResidentDischarge/GetDelete/{facilityResidentDischargeId}/{updatedById}");
            string json = await response.Content.ReadAsStringAsync();

            // Only the body text is checked, not the status code. Any occurrence of 'error'
            // returns "error"; anything else, including an empty body, returns an empty string.
            if (json.Contains("error"))
            {
                return "error";
            }
            else
            {
                return string.Empty;
            }
        }

        public async Task<string> GetDownload(int facilityResidentDischargeId)
        {
            try
            {
                System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();

                response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResidentDischarge/GetDownload/{facilityResidentDischargeId}");
                string json = await response.Content.ReadAsStringAsync();
                // The body is decoded before the error check, so invalid JSON lands in the catch
                // and yields null. Valid JSON whose text contains 'error' also yields null.
                var url = JsonConvert.DeserializeObject<string>(json);

                if (json.Contains("error"))
                {
                    return null;
                }
                else
                {
                    return url;
                }
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
