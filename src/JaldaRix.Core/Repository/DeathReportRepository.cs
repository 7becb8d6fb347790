/*
 * Reads, saves and downloads a resident's death report over the web API, sending the DeathReport
 * model as JSON when saving. The class does not derive from BaseRepository but uses the same
 * RestClient.GetClientInstance client. Each method reports failure in its own way: null for the
 * read and the download, the string "error" for the save.
 */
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
            var response = await RestClient.GetClientInstance().GetAsync("api/DeathReport/GetByResidentId/" + residentId);
            var json = await response.Content.ReadAsStringAsync();
            if (RestClient.IsErrorRecord(response, json))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<DeathReport>(json);
            }
        }

        public async Task<string> PostSave(DeathReport deathReport)
        {
            var json = JsonConvert.SerializeObject(deathReport);
            // The model goes out as a UTF-8 JSON body; only the reply text is checked afterwards,
            // and any reply containing "error" yields "error", otherwise string.Empty.
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await RestClient.GetClientInstance().PostAsync("api/DeathReport/PostSave/", content);
            var responseJson = await response.Content.ReadAsStringAsync();
            if (responseJson.Contains("error"))
            {
                return "error";
            }

            return string.Empty;
        }

        public async Task<string> GetDownload(int facilityResidentDeathReportId)
        {
            try
            {

                var response = await RestClient.GetClientInstance().GetAsync("api/DeathReport/GetDownload/" + facilityResidentDeathReportId);
                var json = await response.Content.ReadAsStringAsync();
                // The reply must be a JSON string literal; a body of another shape throws here,
                // and the catch returns null.
                var data = JsonConvert.DeserializeObject<string>(json);
                if (json.Contains("error"))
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
