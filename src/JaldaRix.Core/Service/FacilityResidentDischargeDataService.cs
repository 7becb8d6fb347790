/*
 * Pages, saves, deletes and downloads resident discharge records. Each method awaits one call on a
 * static repository that all instances share and returns the result unchanged.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityResidentDischargeDataService
    {
        private static FacilityResidentDischargeRepository _repository = new FacilityResidentDischargeRepository();

        /// <summary>
        /// page and pageSize come before residentId and are forwarded unchecked. All three are int,
        /// so their order matters at call sites and the compiler will not catch a swap.
        /// </summary>
        public async Task<List<FacilityResidentDischarge>> GetAllByResidentId(int page, int pageSize, int residentId)
        {
            return await _repository.GetAllByResidentId(page, pageSize, residentId);

        }

        public async Task<string> Save(FacilityResidentDischarge f)
        {
            return await _repository.Save(f);
        }

        public async Task<string> Delete(int facilityResidentDischargeId, int updatedById)
        {
            return await _repository.Delete(facilityResidentDischargeId, updatedById);
        }

        public async Task<string> GetDownload(int facilityResidentDischargeId)
        {
            return await _repository.GetDownload(facilityResidentDischargeId);
        }
    }
}
