/*
 * Reads facility personnel data: a facility's staff list, one person's generic record and facility
 * info, and the list of positions. Each method makes a single awaited call on a shared static
 * repository.
 */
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
            return await _facilityPersonnelRepository.GetAllFacilityPersonnelByFacilityId(facilityId);

        }
        /// <summary>
        /// Looks up by facility personnel ID but returns the GenericPersonnel shape instead of
        /// FacilityPersonnel.
        /// </summary>
        public async Task<GenericPersonnel> GetGenericPersonnelByFacilityPersonnelId(int facilityPersonnelId)
        {
            return await _facilityPersonnelRepository.GetGenericPersonnelByFacilityPersonnelId(facilityPersonnelId);
        }
        public async Task<List<GenericPersonnelPosition>> GetAllPositions()
        {
            return await _facilityPersonnelRepository.GetAllPositions();
        }

        /// <summary>
        /// Returns a single FacilityPersonnel for one ID, unlike the list from
        /// GetAllFacilityPersonnelByFacilityId.
        /// </summary>
        public async Task<FacilityPersonnel> GetFacilityPersonnelFacilityInfo(int facilityPersonnelId)
        {
            return await _facilityPersonnelRepository.GetFacilityPersonnelFacilityInfo(facilityPersonnelId);
        }

    }
}
