/*
 * Reads a user's facilities, a facility's rooms, physicians and states, and sets a user's default
 * facility. Each method awaits one call on a static repository that every instance shares.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityDataService
    {
        private static FacilityRepository _facilityRepository = new FacilityRepository();

        public async Task<List<Facility>> GetAllByUser(int userId)
        {
            return await _facilityRepository.GetAllByUser(userId);

        }
        public async Task<List<FacilityRoom>> GetAllRooms(int facilityId)
        {
            return await _facilityRepository.GetAllRooms(facilityId);

        }
        /// <summary>
        /// Takes no facility or user argument, so every caller issues the same request.
        /// </summary>
        public async Task<List<GenericPersonnel>> GetAllPhysician()
        {
            return await _facilityRepository.GetAllPhysician();
        }
        public async Task<List<State>> GetAllStates()
        {
            return await _facilityRepository.GetAllStates();
        }
        /// <summary>
        /// The only write in this class; its string result is returned untouched for the caller to
        /// interpret.
        /// </summary>
        public async Task<string> SetDefaultFacility(int facilityId, int userId)
        {
            return await _facilityRepository.SetDefaultFacility(facilityId, userId);
        }
    }
}
