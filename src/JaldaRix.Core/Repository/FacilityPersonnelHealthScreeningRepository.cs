/*
 * Handles health screening records for facility personnel over the web API: a paged list, save,
 * delete and file download. Save posts the model as JSON and returns the server's string reply.
 * Delete issues a GET and reports "error" or string.Empty, while the list and download turn any
 * failure into null.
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
    public class FacilityPersonnelHealthScreeningRepository
    {
        public async Task<List<FacilityPersonnelHealthScreening>> GetAllByPersonnelId(int page, int pageSize, int personnelId)
        {
            try
            {
                // Path order is page, pageSize, personnelId: page 1, pageSize 10 and personnel 4
                // request ".../GetAllByPersonnelId/1/10/4". The list is parsed before the "["
                // test, so a non-array body throws and the catch returns null.
                var response = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelHealthScreening/GetAllByPersonnelId/" + page + "/" + pageSize + "/" + personnelId);
                var json = await response.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<List<FacilityPersonnelHealthScreening>>(json);
                if (!json.StartsWith("["))
                {
                    return null;
                }
                else
                {
                    return data;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// With no error test, a reply that is not a JSON string throws from JsonConvert straight
        /// to the caller instead of becoming "error".
        /// </summary>
        [ItemNotNull]
        public async Task<string> Save(FacilityPersonnelHealthScreening f)
        {
            var json = JsonConvert.SerializeObject(f);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await RestClient.GetClientInstance().PostAsync("api/FacilityPersonnelHealthScreening/Save/", content);
            var responseJson = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<string>(responseJson);
        }

        public async Task<string> Delete(int facilityPersonnelHealthScreeningId, int updatedById)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelHealthScreening/GetDelete/" + facilityPersonnelHealthScreeningId + "/" + updatedById);
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return "error";

            }
            return string.Empty;
        }

        /// <summary>
        /// Same contract as the other GetDownload methods: the reply must be a JSON string literal,
        /// and a parse failure, a request exception or a body containing "error" each return null.
        /// </summary>
        public async Task<string> GetDownload(int facilityPersonnelHealthScreeningId)
        {
            try
            {
                var response = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelHealthScreening/GetDownload/" + facilityPersonnelHealthScreeningId);
                var json = await response.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<string>(json);
                if (json.Contains("error"))
                {
                    return null;
                }
                else
                {
                    return data;
                }
            }catch(Exception Ex)
            {
                return null;
            }
            
        }
    }
}
