using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityPersonnelDataService
    {
        private static FacilityPersonnelRepository _facilityPersonnelRepository = new FacilityPersonnelRepository();

        public async Task<List<FacilityPersonnel>> GetAllFacilityPersonnelByFacilityId(int facilityId)
        {
            var list = await _facilityPersonnelRepository.GetAllFacilityPersonnelByFacilityId(facilityId);
            return list;

        }
        public async Task<GenericPersonnel> GetGenericPersonnelByFacilityPersonnelId(int facilityPersonnelId)
        {
            GenericPersonnel f = await _facilityPersonnelRepository.GetGenericPersonnelByFacilityPersonnelId(facilityPersonnelId);
            return f;
        }
        public async Task<List<GenericPersonnelPosition>> GetAllPositions()
        {
            var list = await _facilityPersonnelRepository.GetAllPositions();
            return list;
        }

        public async Task<FacilityPersonnel> GetFacilityPersonnelFacilityInfo(int facilityPersonnelId)
        {
            FacilityPersonnel f = await _facilityPersonnelRepository.GetFacilityPersonnelFacilityInfo(facilityPersonnelId);
            return f;
        }

    }
}
