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
            var list = await _facilityRepository.GetAllByUser(userId);
            return list;

        }
        public async Task<List<FacilityRoom>> GetAllRooms(int facilityId)
        {
            var list = await _facilityRepository.GetAllRooms(facilityId);
            return list;

        }
        public async Task<List<GenericPersonnel>> GetAllPhysician()
        {
            var list = await _facilityRepository.GetAllPhysician();
            return list;
        }
        public async Task<List<State>> GetAllStates()
        {
            var list = await _facilityRepository.GetAllStates();
            return list;
        }
        public async Task<string> SetDefaultFacility(int facilityId, int userId)
        {
            string s = await _facilityRepository.SetDefaultFacility(facilityId, userId);
            return s;
        }
    }
}
