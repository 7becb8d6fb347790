/*
 * Passes a resident's activity log reads and writes straight through to one shared repository and
 * returns its results unchanged. Every method awaits exactly one repository call and forwards its
 * arguments in the same order. Any exception from the repository therefore reaches the caller as
 * it is. The only state here is the static repository, and no method depends on another having run
 * first.
 */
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
        /// <summary>
        /// The static initializer creates this before the class is first used, and all instances
        /// and threads of this service share it.
        /// </summary>
        private static ActivityLogRepository _activityLogRepository = new ActivityLogRepository();

        public async Task<List<ActivityLog>> GetAllActivityLogByResidentId(int residentId)
        {
            return await _activityLogRepository.GetAllActivityLogByResidentId(residentId);
        }

        public async Task<ActivityLog> GetByActivityId(int activityId)
        {
            return await _activityLogRepository.GetByActivityId(activityId);
        }

        public async Task<List<ActivityLog>> GetAllActivityItemByResidentId(int residentId)
        {
            return await _activityLogRepository.GetAllActivityItemByResidentId(residentId);
        }

        public async Task<List<DropDownList>> GetAllCategory()
        {
            return await _activityLogRepository.GetAllCategory();
        }
        
        public async Task<List<DropDownList>> GetAllActivityLogCategoryItemByCategory(int categoryId)
        {
            return await _activityLogRepository.GetAllActivityLogCategoryItemByCategory(categoryId);
        }

        /// <summary>
        /// residentId comes first even though the method name lists the activity log first. Both
        /// are int and are forwarded in this order, so the compiler would not catch swapped
        /// arguments at a call site.
        /// </summary>
        public async Task<List<ActivityLog>> GetAllItemByActivityLogIdAndResidentId(int residentId, int activityLogId)
        {
            return await _activityLogRepository.GetAllItemByActivityLogIdAndResidentId(residentId, activityLogId);
        }

        /// <summary>
        /// The repository result is typed only as object, so callers must cast or inspect it.
        /// Nothing here checks newComment for null or empty text.
        /// </summary>
        public async Task<object> GetAllInsertToActivityLogList(int userId, int activityId, string newComment)
        {
            return await _activityLogRepository.GetAllInsertToActivityLogList(userId, activityId, newComment);
        }

        /// <summary>
        /// Returns no value, so the only sign of failure is an exception from the repository call.
        /// </summary>
        public async Task UpdateActivityIsDone(int userId, int activityId, bool isDone)
        {
            await _activityLogRepository.UpdateActivityIsDone(userId, activityId, isDone);
        }


        /// <summary>
        /// Unlike the other list reads here, this one returns an ObservableCollection rather than a
        /// List. status is forwarded as raw text without any check.
        /// </summary>
        public async Task<ObservableCollection<ActivityLog>> GetAllActivityForToday(int residentId, string status)
        {
            return await _activityLogRepository.GetAllActivityForToday(residentId, status);
        }

        public async Task<List<ActivityLog>> GetAllADLByResident(int residentId, int categoryId)
        {
            return await _activityLogRepository.GetAllADLByResident(residentId, categoryId);
        }

        /// <summary>
        /// dateDone and timeDone arrive as strings and are forwarded unparsed, so their format is
        /// whatever the repository expects. The result is typed as object.
        /// </summary>
        public async Task<object> GetAllActivityUpdateProgress(int residentId,
            int activityLogId, string newComment, string dateDone, string timeDone, int userId, string remarks)
        {
            return await _activityLogRepository.GetAllActivityUpdateProgress(residentId,
                activityLogId, newComment, dateDone, timeDone, userId, remarks);
        }

        public async Task<List<ActivityLog>> GetAllActivityByActivityId(int activityLogId)
        {
            return await _activityLogRepository.GetAllActivityByActivityId(activityLogId);
        }

        /// <summary>
        /// userId is forwarded along with the activity log ID. The result is typed as object, so
        /// callers must cast it.
        /// </summary>
        public async Task<object> GetAllDeleteProgress(int activityLogId, int userId)
        {
            return await _activityLogRepository.GetAllDeleteProgress(activityLogId, userId);
        }


        /// <summary>
        /// One call covers both adding and editing, and the choice between them is left entirely to
        /// the repository. Each weekday is a separate flag, and timeDone is forwarded as an
        /// unparsed string.
        /// </summary>
        public async Task<string> AddEditActivityLog(int residentId, int activityLogId, int activityLogCategoryItemId,
                    string timeDone, bool isMonday, bool isTuesday, bool isWednesday,
                    bool isThursday, bool isFriday, bool isSaturday, bool isSunday, int userId)
        {
            return await _activityLogRepository.AddEditActivityLog(residentId, activityLogId, activityLogCategoryItemId,
                    timeDone, isMonday, isTuesday, isWednesday,
                    isThursday, isFriday, isSaturday, isSunday, userId);
        }

        /// <summary>
        /// The string from the repository is returned without being read or interpreted here.
        /// </summary>
        public async Task<string> DeleteActivityLog(int activityLogId, int userId)
        {
            return await _activityLogRepository.DeleteActivityLog(activityLogId, userId);
        }
    }
}
