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

        public async Task<List<ActivityLog>> GetAllActivityLogByResidentId(int residentId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityLogByResidentId/" + residentId);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (!getResponseJobj.StartsWith("["))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<List<ActivityLog>>(getResponseJobj);
                return data;
            }
        }

        public async Task<ActivityLog> GetByActivityId(int activityId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetByActivityId/" + activityId);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (RestClient.IsErrorRecord(getResponseString, getResponseJobj))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<ActivityLog>(getResponseJobj);
                return data;
            }
        }
        public async Task<List<ActivityLog>> GetAllActivityItemByResidentId(int residentId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityItemByResidentId/" + residentId);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (!getResponseJobj.StartsWith("["))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<List<ActivityLog>>(getResponseJobj);
                return data;
            }
        }
        public async Task<List<DropDownList>> GetAllCategory()
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllCategory/");
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<List<DropDownList>>(getResponseJobj);
                return data;
            }

        }

        public async Task<List<DropDownList>> GetAllActivityLogCategoryItemByCategory(int categoryId)
        {
            try
            {
                var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityLogCategoryItemByCategory/" + categoryId);
                var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<List<DropDownList>>(getResponseJobj);
                if (getResponseJobj.Contains("error"))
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
        public async Task<List<ActivityLog>> GetAllItemByActivityLogIdAndResidentId(int residentId, int activityLogId)
        {

            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllItemByActivityLogIdAndResidentId/" + residentId + "/" + activityLogId);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (!getResponseJobj.StartsWith("["))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<List<ActivityLog>>(getResponseJobj);
                return data;
            }
        }
        public async Task<object> GetAllInsertToActivityLogList(int userId, int activityId, string newComment)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllInsertToActivityLogList/" + userId + "/" + activityId + "/" + Uri.EscapeDataString(newComment));
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<object>(getResponseJobj);
                return data;
            }
        }
        public async Task UpdateActivityIsDone(int userId, int activityId, bool isDone)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/UpdateActivityLogIsDone/" + userId + "/" + activityId + "/" + isDone);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                throw new Exception("Unable to save, please contact system administrator");
            }
            var data = JsonConvert.DeserializeObject<object>(getResponseJobj);
        }

        public async Task<ObservableCollection<ActivityLog>> GetAllActivityForToday(int residentId, string status)
        {
            try
            {
                var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityForToday/" + residentId + "/" + status + "/");
                var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<ObservableCollection<ActivityLog>>(getResponseJobj);
                if (!getResponseJobj.StartsWith("["))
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
        public async Task<List<ActivityLog>> GetAllADLByResident(int residentId, int categoryId)
        {
            try
            {
                var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityByResident/" + residentId + "/" + categoryId + "/");
                var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<List<ActivityLog>>(getResponseJobj);
                if (!getResponseJobj.StartsWith("["))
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
        public async Task<object> GetAllActivityUpdateProgress(int residentId, int activityLogId, string newComment, string dateDone, string timeDone, int userId, string remarks)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityUpdateProgress/" + residentId + "/" + activityLogId + "/" + Uri.EscapeDataString(newComment) + "/" + dateDone + "/" + timeDone + "/" + userId + "/" + Uri.EscapeDataString(remarks) + "/");
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<object>(getResponseJobj);
                return data;
            }
        }
        public async Task<List<ActivityLog>> GetAllActivityByActivityId(int activityLogId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllActivityByActivityId/" + activityLogId + "/");
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (!getResponseJobj.StartsWith("["))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<List<ActivityLog>>(getResponseJobj);
                return data;
            }
        }
        public async Task<object> GetAllDeleteProgress(int activityLogId, int userId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetAllDeleteProgress/" + activityLogId + "/" + userId + "/");
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                return null;
            }
            else
            {
                var data = JsonConvert.DeserializeObject<object>(getResponseJobj);
                return data;

            }
        }

        public async Task<string> AddEditActivityLog(int residentId, int activityLogId, int activityLogCategoryItemId, string timeDone, bool isMonday, bool isTuesday, bool isWednesday, bool isThursday, bool isFriday, bool isSaturday, bool isSunday, int userId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/AddEditActivityLog/" + residentId + "/" + activityLogId + "/" + activityLogCategoryItemId + "/" + timeDone + "/" + isMonday + "/" + isTuesday + "/" + isWednesday + "/" + isThursday + "/" + isFriday + "/" + isSaturday + "/" + isSunday + "/" + userId);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                return "error";
            }
            var data = JsonConvert.DeserializeObject<object>(getResponseJobj);

            return string.Empty;
        }

        public async Task<string> DeleteActivityLog(int activityLogId, int userId)
        {
            var getResponseString = await RestClient.GetClientInstance().GetAsync("api/ActivityLog/GetDeleteActivity/" + activityLogId + "/" + userId);
            var getResponseJobj = await getResponseString.Content.ReadAsStringAsync();
            if (getResponseJobj.Contains("error"))
            {
                return "error";
            }
            var data = JsonConvert.DeserializeObject<object>(getResponseJobj);

            return string.Empty;
        }
    }
}
