using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityEventDataService
    {
        private static FacilityEventRepository _facilityEventRepository = new FacilityEventRepository();

        public async Task<List<FacilityEvent>> GetAllEvents(int userId, int facilityId)
        {
            var list = await _facilityEventRepository.GetAllEvents(userId, facilityId);
            return list;
        }
        
        public async Task<List<FacilityEvent>> GetAllEventsOnChange(int userId, int facilityId, string start, string end)
        {
            var list = await _facilityEventRepository.GetAllEventsOnChange(userId, facilityId, start, end);
            return list;
        }

        public async Task<List<FacilityEvent>> GetAllByFacilityId(int page, int pageSize, int facilityId, bool isToday)
        {
            var list = await _facilityEventRepository.GetAllByFacilityId(page, pageSize, facilityId, isToday);
            return list;
        }

        public async Task<string> Save(FacilityEvent f)
        {
            string s = await _facilityEventRepository.Save(f);
            return s;
        }

        public async Task<string> Delete(int facilityResidentAppointmentId, int updatedById)
        {
            string s = await _facilityEventRepository.Delete(facilityResidentAppointmentId, updatedById);
            return s;
        }
    }
}
