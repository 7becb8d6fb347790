using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;

namespace JaldaRix.Core.Repository
{
    public class DeathReportRepository
    {
        public async Task<DeathReport> GetByResidentId(int residentId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/DeathReport/GetByResidentId/" + residentId);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (RestClient.IsErrorRecord(getResponseString, getResponseJobj))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<DeathReport>(getResponseJobj);
                return data;
            }
        }

        public async Task<string> PostSave(DeathReport deathReport)
        {
            var json = JsonConvert.SerializeObject(deathReport);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var postResponseString = await RestClient.GetClientInstance().PostAsync("api/DeathReport/PostSave/", content);
            var postResponseJobj = await postResponseString.Content.ReadAsStringAsync();
            if (postResponseJobj.Contains("error"))
            {
                return "error";
            }

            return string.Empty;
        }

        public async Task<string> GetDownload(int facilityResidentDeathReportId)
        {
            try
            {

                var getResponseString = await RestClient.GetClientInstance().GetAsync("api/DeathReport/GetDownload/" + facilityResidentDeathReportId);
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
            }
            catch (Exception Ex)
            {
                return null;
            }
        }

    }
}
