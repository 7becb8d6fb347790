/*
 * Serves the activity log category list by awaiting one repository. That repository is created
 * once, when the class is first used, and every instance of this service shares it.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class ActivityLogCategoryDataService
    {
        /// <summary>
        /// A static field, so every instance of this service calls this one repository object.
        /// </summary>
        private static ActivityLogCategoryRepository _activityLogCategoryRepository = new ActivityLogCategoryRepository();


        public async Task<List<ActivityLogCategory>> GetAllActivityLogCategory()
        {
            return await _activityLogCategoryRepository.GetAllActivityLogCategory();

        }
    }
}
