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
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelCriminalRecordStatement/GetAllByPersonnel/" + facilityPersonnelId);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (!getResponseJobj.StartsWith("["))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<List<FacilityPersonnelCriminalRecordStatement>>(getResponseJobj);
                return data.OrderByDescending(i => i.UpdatedDate).ToList();

            }
            
        }

        public async Task<FacilityPersonnelCriminalRecordStatement> GetById(int facilityPersonnelCriminalRecordStatementId, int facilityPersonnelId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelCriminalRecordStatement/GetById/" + facilityPersonnelCriminalRecordStatementId);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (RestClient.IsErrorRecord(getResponseString, getResponseJobj))
            {
                return new FacilityPersonnelCriminalRecordStatement() { FacilityPersonnelId = facilityPersonnelId };
            }
            else
            {
                var data = JsonConvert.DeserializeObject<FacilityPersonnelCriminalRecordStatement>(getResponseJobj);
                return data;

            }
        }

        public async Task<string> Delete(int facilityPersonnelCriminalRecordStatementId, int updatedById)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelCriminalRecordStatement/Delete/" + facilityPersonnelCriminalRecordStatementId + "/" + updatedById);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                return  "error";
               
            }
            else
            {
                return string.Empty;

            }
        }

        public async Task<string> GetDownload(int facilityPersonnelCriminalRecordStatementId)
        {
            try
            {
                var getResponseString = await RestClient.GetClientInstance().GetAsync("api/FacilityPersonnelCriminalRecordStatement/GetDownload/" + facilityPersonnelCriminalRecordStatementId);
                var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<string>(getResponseJobj);
                if (getResponseJobj.Contains("error"))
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


        public async Task<string> SaveCriminalRecord(FacilityPersonnelCriminalRecordStatement f)
        {
            var json = JsonConvert.SerializeObject(f);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var postResponseString = await RestClient.GetClientInstance().PostAsync("api/FacilityPersonnelCriminalRecordStatement/SaveCriminalRecord/", content);
            var postResponseJobj = await postResponseString.Content.ReadAsStringAsync();
            var postResponseJsonObj = JsonConvert.DeserializeObject<string>(postResponseJobj);
            return postResponseJsonObj;
        }

    }
}
