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

        public async Task<List<FacilityPersonnelHealthScreening>> GetAllByPersonnelId(int page, int pageSize, int personnelId)
        {
            var list = await _repository.GetAllByPersonnelId(page, pageSize, personnelId);
            return list;

        }

        public async Task<string> Save(FacilityPersonnelHealthScreening f)
        {
            string s = await _repository.Save(f);
            return s;
        }

        public async Task<string> Delete(int facilityPersonnelHealthScreeningId, int updatedById)
        {
            string s = await _repository.Delete(facilityPersonnelHealthScreeningId, updatedById);
            return s;
        }

        public async Task<string> GetDownload(int facilityPersonnelHealthScreeningId)
        {
            return await _repository.GetDownload(facilityPersonnelHealthScreeningId);
        }
    }
}
