/*
 * Pages, saves, deletes and downloads personnel health screening records. Each method awaits a
 * single call on one static repository that all instances share.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityPersonnelHealthScreeningDataService
    {
        private static FacilityPersonnelHealthScreeningRepository _repository = new FacilityPersonnelHealthScreeningRepository();

        /// <summary>
        /// page and pageSize come before personnelId and are forwarded unchecked. The repository
        /// applies any paging rules.
        /// </summary>
        public async Task<List<FacilityPersonnelHealthScreening>> GetAllByPersonnelId(int page, int pageSize, int personnelId)
        {
            return await _repository.GetAllByPersonnelId(page, pageSize, personnelId);

        }

        public async Task<string> Save(FacilityPersonnelHealthScreening f)
        {
            return await _repository.Save(f);
        }

        /// <summary>
        /// updatedById is forwarded with the record ID, and the string result is returned unread.
        /// </summary>
        public async Task<string> Delete(int facilityPersonnelHealthScreeningId, int updatedById)
        {
            return await _repository.Delete(facilityPersonnelHealthScreeningId, updatedById);
        }

        public async Task<string> GetDownload(int facilityPersonnelHealthScreeningId)
        {
            return await _repository.GetDownload(facilityPersonnelHealthScreeningId);
        }
    }
}
