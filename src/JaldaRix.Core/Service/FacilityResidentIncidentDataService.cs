using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityResidentIncidentDataService
    {
        private static FacilityResidentIncidentRepository _facilityResidentIncidentRepository = new FacilityResidentIncidentRepository();


        public async Task<List<FacilityResidentIncident>> GetAllByFacility(int facilityId)
        {
            var list = await _facilityResidentIncidentRepository.GetAllByFacility(facilityId);
            return list;

        }

        public async Task<string> SaveIncident(FacilityResidentIncident f)
        {

            return await _facilityResidentIncidentRepository.SaveIncident(f);

        }
        public async Task<FacilityResidentIncident> GetById(int facilityResidentIncidentId)
        {
            FacilityResidentIncident f = await _facilityResidentIncidentRepository.GetById(facilityResidentIncidentId);
            return f;
        }
        public async Task<string> GetDownload(int facilityResidentIncidentId)
        {
            return await _facilityResidentIncidentRepository.GetDownload(facilityResidentIncidentId);
        }
        public async Task<string> Delete(int facilityResidentIncidentId, int updatedById)
        {
            string s = await _facilityResidentIncidentRepository.Delete(facilityResidentIncidentId, updatedById);
            return s;
        }
    }
}
