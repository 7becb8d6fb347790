/*
 * Wraps the activity log endpoints of the web API. Each method builds a relative URL by joining
 * its arguments with slashes, sends it through RestClient.GetClientInstance, reads the body as
 * text and maps it with JSON.NET. Three failure tests recur: list reads need the body to begin
 * with "[", the single-record read defers to RestClient.IsErrorRecord, and commands treat any body
 * containing "error" as failure. Every call, writes included, goes out as an HTTP GET with its
 * values in the path.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace JaldaRix.Core.Repository
{
    public class ActivityLogRepository : BaseRepository
    {
        public ActivityLogRepository()
        {
        }

        /// <summary>
        /// Returns null unless the body begins with "[", so an error object never reaches the
        /// deserializer; an empty JSON array gives an empty list, not null.
        /// </summary>
        public async Task<List<ActivityLog>> GetAllActivityLogByResidentId(int residentId)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityLogByResidentId/" + residentId);
            var json = await response.Content.ReadAsStringAsync();
            if (!json.StartsWith("["))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<ActivityLog>>(json);
            }
        }

        /// <summary>
        /// RestClient.IsErrorRecord judges both the response and the body, and a match gives null
        /// rather than a partly filled ActivityLog.
        /// </summary>
        public async Task<ActivityLog> GetByActivityId(int activityId)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetByActivityId/" + activityId);
            var json = await response.Content.ReadAsStringAsync();
            if (RestClient.IsErrorRecord(response, json))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<ActivityLog>(json);
            }
        }
        public async Task<List<ActivityLog>> GetAllActivityItemByResidentId(int residentId)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityItemByResidentId/" + residentId);
            var json = await response.Content.ReadAsStringAsync();
            if (!json.StartsWith("["))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<ActivityLog>>(json);
            }
        }
        /// <summary>
        /// Any body containing "error" anywhere, even inside a category's text, returns null.
        /// </summary>
        public async Task<List<DropDownList>> GetAllCategory()
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllCategory/");
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<DropDownList>>(json);
            }

        }

        public async Task<List<DropDownList>> GetAllActivityLogCategoryItemByCategory(int categoryId)
        {
            try
            {
                var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityLogCategoryItemByCategory/" + categoryId);
                var json = await response.Content.ReadAsStringAsync();
                // Deserialization runs before the error check, so a body that is not a JSON list
                // throws here and the catch rethrows it; only a parseable list whose text contains
                // "error" reaches the null branch.
                var data = JsonConvert.DeserializeObject<List<DropDownList>>(json);
                if (json.Contains("error"))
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
                throw ex;
            }

        }
        /// <summary>
        /// Both ids are ints and the resident id comes first: residentId 5 and activityLogId 9
        /// request "api/ActivityLog/GetAllItemByActivityLogIdAndResidentId/5/9".
        /// </summary>
        public async Task<List<ActivityLog>> GetAllItemByActivityLogIdAndResidentId(int residentId, int activityLogId)
        {

            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllItemByActivityLogIdAndResidentId/" + residentId + "/" + activityLogId);
            var json = await response.Content.ReadAsStringAsync();
            if (!json.StartsWith("["))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<ActivityLog>>(json);
            }
        }
        public async Task<object> GetAllInsertToActivityLogList(int userId, int activityId, string newComment)
        {
            // The comment is escaped so spaces and slashes stay inside one path segment: "a b/c"
            // is sent as "a%20b%2Fc".
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllInsertToActivityLogList/" + userId + "/" + activityId + "/" + Uri.EscapeDataString(newComment));
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                // Deserializing to object yields a JSON.NET token or primitive rather than a typed
                // model, so callers must inspect its shape themselves.
                return JsonConvert.DeserializeObject<object>(json);
            }
        }
        /// <summary>
        /// The bool is written with its .NET text, so true becomes "True" in the path. Failure
        /// surfaces as an exception with a user-facing message rather than as a null return.
        /// </summary>
        public async Task UpdateActivityIsDone(int userId, int activityId, bool isDone)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/UpdateActivityLogIsDone/" + userId + "/" + activityId + "/" + isDone);
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                throw new Exception("Unable to save, please contact system administrator");
            }
            // Parsing the reply means a body that is not valid JSON also throws, even though the
            // result is not returned.
            var data = JsonConvert.DeserializeObject<object>(json);
        }

        /// <summary>
        /// Status is appended without escaping. A non-JSON body throws during deserialization
        /// before the "[" test is reached, and the catch turns that, like any request exception,
        /// into null.
        /// </summary>
        public async Task<ObservableCollection<ActivityLog>> GetAllActivityForToday(int residentId, string status)
        {
            try
            {
                var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityForToday/" + residentId + "/" + status + "/");
                var json = await response.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<ObservableCollection<ActivityLog>>(json);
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
        /// Calls the GetAllActivityByResident endpoint with resident and category ids; as in
        /// GetAllActivityForToday, parse failures and request exceptions both return null.
        /// </summary>
        public async Task<List<ActivityLog>> GetAllADLByResident(int residentId, int categoryId)
        {
            try
            {
                var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityByResident/" + residentId + "/" + categoryId + "/");
                var json = await response.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<List<ActivityLog>>(json);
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
        /// Only newComment and remarks are escaped; dateDone and timeDone are appended raw, so they
        /// must already be path-safe text without slashes, or the server receives extra segments.
        /// </summary>
        public async Task<object> GetAllActivityUpdateProgress(int residentId, int activityLogId, string newComment, string dateDone, string timeDone, int userId, string remarks)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityUpdateProgress/" + residentId + "/" + activityLogId + "/" + Uri.EscapeDataString(newComment) + "/" + dateDone + "/" + timeDone + "/" + userId + "/" + Uri.EscapeDataString(remarks) + "/");
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<object>(json);
            }
        }
        public async Task<List<ActivityLog>> GetAllActivityByActivityId(int activityLogId)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityByActivityId/" + activityLogId + "/");
            var json = await response.Content.ReadAsStringAsync();
            if (!json.StartsWith("["))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<ActivityLog>>(json);
            }
        }
        public async Task<object> GetAllDeleteProgress(int activityLogId, int userId)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllDeleteProgress/" + activityLogId + "/" + userId + "/");
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<object>(json);

            }
        }

        /// <summary>
        /// Each weekday flag becomes its own path segment in Monday-to-Sunday order, rendered as
        /// "True" or "False"; with only Monday set and userId 7 the tail is
        /// ".../True/False/False/False/False/False/False/7". Returns "error" on failure and
        /// string.Empty otherwise.
        /// </summary>
        public async Task<string> AddEditActivityLog(int residentId, int activityLogId, int activityLogCategoryItemId, string timeDone, bool isMonday, bool isTuesday, bool isWednesday, bool isThursday, bool isFriday, bool isSaturday, bool isSunday, int userId)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/AddEditActivityLog/" + residentId + "/" + activityLogId + "/" + activityLogCategoryItemId + "/" + timeDone + "/" + isMonday + "/" + isTuesday + "/" + isWednesday + "/" + isThursday + "/" + isFriday + "/" + isSaturday + "/" + isSunday + "/" + userId);
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return "error";
            }
            var data = JsonConvert.DeserializeObject<object>(json);

            return string.Empty;
        }

        /// <summary>
        /// Sends a GET to the GetDeleteActivity endpoint; the return contract matches
        /// AddEditActivityLog.
        /// </summary>
        public async Task<string> DeleteActivityLog(int activityLogId, int userId)
        {
            var response = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetDeleteActivity/" + activityLogId + "/" + userId);
            var json = await response.Content.ReadAsStringAsync();
            if (json.Contains("error"))
            {
                return "error";
            }
            var data = JsonConvert.DeserializeObject<object>(json);

            return string.Empty;
        }
    }
}
