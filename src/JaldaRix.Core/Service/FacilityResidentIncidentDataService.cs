/*
 * Lists a facility's resident incidents, and saves, fetches, downloads and deletes single
 * incidents. Each method awaits one call on a static repository that all instances share.
 */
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


        /// <summary>
        /// Takes only the facility ID and, unlike the discharge and screening services, has no
        /// paging arguments.
        /// </summary>
        public async Task<List<FacilityResidentIncident>> GetAllByFacility(int facilityId)
        {
            return await _facilityResidentIncidentRepository.GetAllByFacility(facilityId);

        }

        /// <summary>
        /// The incident object goes to the repository as it is, with no checks here.
        /// </summary>
        public async Task<string> SaveIncident(FacilityResidentIncident f)
        {

            return await _facilityResidentIncidentRepository.SaveIncident(f);

        }
        public async Task<FacilityResidentIncident> GetById(int facilityResidentIncidentId)
        {
            return await _facilityResidentIncidentRepository.GetById(facilityResidentIncidentId);
        }
        public async Task<string> GetDownload(int facilityResidentIncidentId)
        {
            return await _facilityResidentIncidentRepository.GetDownload(facilityResidentIncidentId);
        }
        /// <summary>
        /// updatedById is forwarded with the incident ID, and the string result is returned unread.
        /// </summary>
        public async Task<string> Delete(int facilityResidentIncidentId, int updatedById)
        {
            return await _facilityResidentIncidentRepository.Delete(facilityResidentIncidentId, updatedById);
        }
    }
}
