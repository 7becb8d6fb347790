/*
 * Calls the holiday endpoints of the web API to page through, fetch, save and delete holidays,
 * returning models, strings or null. It holds no state, and each method makes a single request
 * through RestClient.GetClientInstance.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace JaldaRix.Core.Repository
{
    public class HolidayRepository
    {
        /// <summary>
        /// Returns one page of a facility's holidays and accepts only a body that begins with "[".
        /// Because parsing runs first inside the try, an object or plain-text body throws and is
        /// caught, which also yields null.
        /// </summary>
        public async Task<List<Holiday>> GetAllHoliday(int page, int pageSize, int facilityId)
        {
            try
            {
                HttpResponseMessage response = new HttpResponseMessage();

                response = await RestClient.GetClientInstance().GetAsync($"api/Holiday/GetAllHoliday/{page.ToString()}/{pageSize.ToString()}/{facilityId.ToString()}");

                var jsonString = await response.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<List<Holiday>>(jsonString);

                if (!jsonString.StartsWith("["))
                {
                    return null;
                }
                return result;
            }
            catch (Exception e)
            {

                return null;
            }
        }


        public async Task<Holiday> GetById(int holidayId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/Holiday/GetById/{holidayId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (RestClient.IsErrorRecord(response, jsonString))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<Holiday>(jsonString);
        }


        /// <summary>
        /// Sends the whole Holiday as JSON and returns the reply decoded as a JSON string, without
        /// an error check.
        /// </summary>
        public async Task<string> Save(Holiday f)
        {
            var content = new StringContent(JsonConvert.SerializeObject(f), Encoding.UTF8, "application/json");
            var url = $"api/Holiday/Save/";
            var response = await RestClient.GetClientInstance().PostAsync(url, content);

            var jsonString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<String>(jsonString);

        }

        /// <summary>
        /// Deletion is a GET. The result collapses to "error" when the body contains that text and
        /// to "" otherwise, so the server's own message is not passed on.
        /// </summary>
        public async Task<string> Delete(int holidayId, int updatedById)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/Holiday/Delete/{holidayId.ToString()}/{updatedById.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return "error";
            }
            return "";
        }
    }
}
