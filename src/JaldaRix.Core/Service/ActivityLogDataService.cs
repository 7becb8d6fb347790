using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class ActivityLogDataService
    {
        private static ActivityLogRepository _activityLogRepository = new ActivityLogRepository();

        public async Task<List<ActivityLog>> GetAllActivityLogByResidentId(int residentId)
        {
            var list = await _activityLogRepository.GetAllActivityLogByResidentId(residentId);
            return list;
        }

        public async Task<ActivityLog> GetByActivityId(int activityId)
        {
            ActivityLog f = await _activityLogRepository.GetByActivityId(activityId);
            return f;
        }

        public async Task<List<ActivityLog>> GetAllActivityItemByResidentId(int residentId)
        {
            var list = await _activityLogRepository.GetAllActivityItemByResidentId(residentId);
            return list;
        }

        public async Task<List<DropDownList>> GetAllCategory()
        {
            var list = await _activityLogRepository.GetAllCategory();
            return list;
        }
        
        public async Task<List<DropDownList>> GetAllActivityLogCategoryItemByCategory(int categoryId)
        {
            var list = await _activityLogRepository.GetAllActivityLogCategoryItemByCategory(categoryId);
            return list;
        }

        public async Task<List<ActivityLog>> GetAllItemByActivityLogIdAndResidentId(int residentId, int activityLogId)
        {
            var list = await _activityLogRepository.GetAllItemByActivityLogIdAndResidentId(residentId, activityLogId);
            return list;
        }

        public async Task<object> GetAllInsertToActivityLogList(int userId, int activityId, string newComment)
        {
            var list = (await _activityLogRepository.GetAllInsertToActivityLogList(userId, activityId, newComment));
            return list;
        }

        public async Task UpdateActivityIsDone(int userId, int activityId, bool isDone)
        {
            await _activityLogRepository.UpdateActivityIsDone(userId, activityId, isDone);
        }


        public async Task<ObservableCollection<ActivityLog>> GetAllActivityForToday(int residentId, string status)
        {
            var list = await _activityLogRepository.GetAllActivityForToday(residentId, status);
            return list;
        }

        public async Task<List<ActivityLog>> GetAllADLByResident(int residentId, int categoryId)
        {
            var list = await _activityLogRepository.GetAllADLByResident(residentId, categoryId);
            return list;
        }

        public async Task<object> GetAllActivityUpdateProgress(int residentId,
            int activityLogId, string newComment, string dateDone, string timeDone, int userId, string remarks)
        {
            return await _activityLogRepository.GetAllActivityUpdateProgress(residentId,
                activityLogId, newComment, dateDone, timeDone, userId, remarks);
        }

        public async Task<List<ActivityLog>> GetAllActivityByActivityId(int activityLogId)
        {
            var item = _activityLogRepository.GetAllActivityByActivityId(activityLogId);
            return await item;
        }

        public async Task<object> GetAllDeleteProgress(int activityLogId, int userId)
        {
            var item = _activityLogRepository.GetAllDeleteProgress(activityLogId, userId);
            return await item;
        }


        public async Task<string> AddEditActivityLog(int residentId, int activityLogId, int activityLogCategoryItemId,
                    string timeDone, bool isMonday, bool isTuesday, bool isWednesday,
                    bool isThursday, bool isFriday, bool isSaturday, bool isSunday, int userId)
        {
            return await _activityLogRepository.AddEditActivityLog(residentId, activityLogId, activityLogCategoryItemId,
                    timeDone, isMonday, isTuesday, isWednesday,
                    isThursday, isFriday, isSaturday, isSunday, userId);
        }

        public async Task<string> DeleteActivityLog(int activityLogId, int userId)
        {
            return await _activityLogRepository.DeleteActivityLog(activityLogId, userId);
        }
    }
}
