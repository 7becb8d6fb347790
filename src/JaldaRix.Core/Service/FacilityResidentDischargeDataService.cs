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

        public async Task<List<FacilityResidentDischarge>> GetAllByResidentId(int page, int pageSize, int residentId)
        {
            var list = await _repository.GetAllByResidentId(page, pageSize, residentId);
            return list;

        }

        public async Task<string> Save(FacilityResidentDischarge f)
        {
            string s = await _repository.Save(f);
            return s;
        }

        public async Task<string> Delete(int facilityResidentDischargeId, int updatedById)
        {
            string s = await _repository.Delete(facilityResidentDischargeId, updatedById);
            return s;
        }

        public async Task<string> GetDownload(int facilityResidentDischargeId)
        {
            return await _repository.GetDownload(facilityResidentDischargeId);
        }
    }
}
