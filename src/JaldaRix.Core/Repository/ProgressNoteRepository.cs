/*
 * Wraps the progress-note endpoints for a resident: listing notes overall or by date, category and
 * personnel, listing preset texts, and adding or deleting notes. The reads pass their values in
 * the URL path and accept only array replies. AddProgressNote and DeleteProgressNote post a
 * FacilityResidentProgressNote as JSON and hand back the raw reply text.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldaRix.Core.Repository
{
    public  class ProgressNoteRepository : BaseRepository
    {
        public async Task<List<ProgressNote>> GetAllProgressNoteByResidentId(int residentId)
        {

            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/ProgressNote/GetAllProgressNoteByResidentId/{residentId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            // The "error" test applies only to bodies shorter than 200 characters, so a long list
            // whose note text contains "error" is still parsed. For example, a 40-character error
            // reply returns null, while a 3000-character list is deserialized.
            if (jsonString.Length < 200)
                if (jsonString.Contains("error"))
                {
                    return null;
                }
            return JsonConvert.DeserializeObject<List<ProgressNote>>(jsonString);

        }



        /// <summary>
        /// The path order differs from the parameter order: resident, category, personnel, then the
        /// two dates. The date strings go in unescaped, so they must not contain "/" or other
        /// characters that would split or alter the path.
        /// </summary>
        public async Task<List<ProgressNote>> GetAllProgressNoteByDate(int residentId, string dateFrom, string dateTo, int categoryId, int personnelId)
        {

            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/ProgressNote/GetAllProgressNoteByDate/{residentId.ToString()}/{categoryId.ToString()}/{personnelId.ToString()}/{dateFrom}/{dateTo}/");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (!jsonString.StartsWith("["))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<ProgressNote>>(jsonString);

        }



        /// <summary>
        /// Despite the Add name, this is a GET that carries the note in the URL. Only the note is
        /// escaped, so "BP 120/80" becomes "BP%20120%2F80", and a null note throws before any
        /// request is made. The reply is the note list, or null unless it begins with "[".
        /// </summary>
        public async Task<List<ProgressNote>> AddProgressNoteByResidentId(int userId, int residentId, string date, int categoryId, int enteredById, string note)
        {

            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/ProgressNote/GetAddProgressNoteByResidentId/{userId.ToString()}/{residentId.ToString()}/{date}/{categoryId.ToString()}/{enteredById.ToString()}/{Uri.EscapeDataString(note)}/");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (!jsonString.StartsWith("["))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<ProgressNote>>(jsonString);

        }

        public async Task<List<ProgressNote>> GetAllProgressNotePreText()
        {

            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/ProgressNote/GetAllProgressNotePreText/");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (!jsonString.StartsWith("["))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<ProgressNote>>(jsonString);

        }




        public async Task<object> AddProgressNote(int residentId,int userId, int preTextId, int personnelId, string description, int facilityResidentProgressNoteId)
        {

            HttpResponseMessage response = new HttpResponseMessage();

            // A preTextId of 0 is sent as a null pretext reference; any other value is sent as is.
            var progressNote = new JaldaRix.Core.Model.FacilityResidentProgressNote
            {
                FacilityResidentProgressNoteId = facilityResidentProgressNoteId,
                UpdatedById = userId,

                FacilityResidentId = residentId,
                GenericPersonnelId = personnelId,
                FacilityResidentProgressNotePretextId= preTextId == 0 ? (int?)null : preTextId,
                Description = description
            };


            var content = new StringContent(JsonConvert.SerializeObject(progressNote), Encoding.UTF8, "application/json");

            var url = $"api/ProgressNote/PostAddProgressNoteByResidentId/";
            response = await RestClient.GetClientInstance().PostAsync(url, content);

            // Returns the raw reply text typed as object, with no status or error check.
            return await response.Content.ReadAsStringAsync();


        }



        /// <summary>
        /// Builds the same note payload as AddProgressNote, including the pretext rule, but posts
        /// it to the delete endpoint, so the server receives the full note rather than just its id.
        /// </summary>
        public async Task<object> DeleteProgressNote(int residentId, int userId, int preTextId, int personnelId, string description, int facilityResidentProgressNoteId)
        {

            HttpResponseMessage response = new HttpResponseMessage();

            var progressNote = new JaldaRix.Core.Model.FacilityResidentProgressNote
            {
                FacilityResidentProgressNoteId = facilityResidentProgressNoteId,
                UpdatedById = userId,

                FacilityResidentId = residentId,
                GenericPersonnelId = personnelId,
                FacilityResidentProgressNotePretextId = preTextId == 0 ? (int?)null : preTextId,
                Description = description
            };


            var content = new StringContent(JsonConvert.SerializeObject(progressNote), Encoding.UTF8, "application/json");

            var url = $"api/ProgressNote/PostDeleteProgressNote/";
            response = await RestClient.GetClientInstance().PostAsync(url, content);

            return await response.Content.ReadAsStringAsync();


        }
    }
}
