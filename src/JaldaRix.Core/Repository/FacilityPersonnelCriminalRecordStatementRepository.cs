/*
 * Manages criminal record statements for facility personnel over the web API: list, fetch one,
 * delete, download and save. The list is sorted newest first on the client by UpdatedDate. A
 * failed single fetch yields a blank statement tied to the personnel id instead of null, while
 * list and download failures give null and delete reports "error".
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
using System.Linq;

namespace JaldaRix.Core.Repository
{
    public class FacilityPersonnelCriminalRecordStatementRepository
    {

        public async Task<List<FacilityPersonnelCriminalRecordStatement>> GetAllByPersonnel(int facilityPersonnelId)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelCriminalRecordStatement/GetAllByPersonnel/" + facilityPersonnelId);
            var json = await response.Content.ReadAsStringAsync();
            if (!json.StartsWith("["))
            {
                return null;
            }
            else
            {
                // An empty JSON array gives an empty list; records with equal UpdatedDate keep
                // their server order because LINQ ordering is stable.
                var data = JsonConvert.DeserializeObject<List<FacilityPersonnelCriminalRecordStatement>>(json);
                return data.OrderByDescending(i => i.UpdatedDate).ToList();

            }
            
        }

        /// <summary>
        /// facilityPersonnelId is not sent to the server; it only seeds the fallback object when
        /// RestClient.IsErrorRecord flags the reply.
        /// </summary>
        public async Task<FacilityPersonnelCriminalRecordStatement> GetById(int facilityPersonnelCriminalRecordStatementId, int facilityPersonnelId)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelCriminalRecordStatement/GetById/" + facilityPersonnelCriminalRecordStatementId);
            var json = await response.Content.ReadAsStringAsync();
            if (RestClient.IsErrorRecord(response, json))
            {
                // Callers receive a non-null statement whose FacilityPersonnelId is set and whose
                // other members keep their defaults.
                return new FacilityPersonnelCriminalRecordStatement() { FacilityPersonnelId = facilityPersonnelId };
            }
            else
            {
                return JsonConvert.DeserializeObject<FacilityPersonnelCriminalRecordStatement>(json);

            }
        }

        public async Task<string> Delete(int facilityPersonnelCriminalRecordStatementId, int updatedById)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelCriminalRecordStatement/Delete/" + facilityPersonnelCriminalRecordStatementId + "/" + updatedById);
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return  "error";
               
            }
            else
            {
                return string.Empty;

            }
        }

        /// <summary>
        /// Parsing happens before the "error" test, so a body that is not a JSON string throws into
        /// the catch and returns null, as does any request failure.
        /// </summary>
        public async Task<string> GetDownload(int facilityPersonnelCriminalRecordStatementId)
        {
            try
            {
                var response = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelCriminalRecordStatement/GetDownload/" + facilityPersonnelCriminalRecordStatementId);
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


        /// <summary>
        /// Posts the statement as UTF-8 JSON and returns the reply decoded as a JSON string; with
        /// no error test, a reply of another shape throws to the caller.
        /// </summary>
        public async Task<string> SaveCriminalRecord(FacilityPersonnelCriminalRecordStatement f)
        {
            var json = JsonConvert.SerializeObject(f);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await RestClient.GetClientInstance().PostAsync("api/FacilityPersonnelCriminalRecordStatement/SaveCriminalRecord/", content);
            var responseJson = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<string>(responseJson);
        }

    }
}
