/*
 * Lists, saves and deletes resident appointments for a facility through a web API, using the
 * client from RestClient.GetClientInstance(). The list read is paged and wrapped so that any
 * failure gives null. Save posts the appointment as UTF-8 JSON and returns the server's reply
 * decoded as a JSON string. Delete reports its result as "error" or an empty string.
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
    public class FacilityResidentAppointmentRepository
    {
        public async Task<List<FacilityResidentAppointment>> GetAllByFacilityId(int page, int pageSize, int facilityId, bool isToday)
        {

            try
            {
                System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();

                // All four arguments become path segments in this order. isToday is formatted by
                // bool.ToString, giving 'True' or 'False'. A body not starting with '[' returns
                // null even when it parsed.
                response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResidentAppointment/GetAllByFacilityId/{page}/{pageSize}/{facilityId}/{isToday}");
                string json = await response.Content.ReadAsStringAsync();
                var appointments = JsonConvert.DeserializeObject<List<FacilityResidentAppointment>>(json);

                if (!json.StartsWith("["))
                {
                    return null;
                }
                else
                {
                    return appointments;
                }
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Nothing checks the status or the body's content. The reply is expected to be one JSON
        /// string, and invalid JSON throws to the caller because nothing here catches it.
        /// </summary>
        [ItemNotNull]
        public async Task<string> Save(FacilityResidentAppointment f)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            var serializedContent = new System.Net.Http.StringContent(JsonConvert.SerializeObject(f),
                                        Encoding.UTF8,
                                        "application/json");
            response = await RestClient.GetClientInstance().PostAsync("api/FacilityResidentAppointment/Save/", serializedContent);
            string json = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<string>(json);
        }

        public async Task<string> Delete(int facilityResidentAppointmentId, int updatedById)
        {
            System.Net.Http.HttpResponseMessage response = new System.Net.Http.HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityResidentAppointment/GetDelete/{facilityResidentAppointmentId}/{updatedById}");
            string json = await response.Content.ReadAsStringAsync();

            // Unlike the other Delete methods, a non-success status code also counts as failure
            // here. Callers can treat an empty string as success.
            if (!response.IsSuccessStatusCode || json.Contains("error"))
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
