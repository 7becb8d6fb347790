/*
 * Fetches the pharmacy list with one GET request through RestClient.GetClientInstance() and
 * deserializes it with Json.NET.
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
    public class FacilityResidentPharmacyListRepository
    {
        public async Task<List<FacilityResidentPharmacyList>> GetAll()
        {

            System.Net.Http.HttpResponseMessage response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetAllPharma/");
            string json = await response.Content.ReadAsStringAsync();


            // A body containing the text 'error' returns null; otherwise the body is deserialized
            // into the list. Failures in either step throw to the caller.
            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<FacilityResidentPharmacyList>>(json);
            }
        }
    }
}
