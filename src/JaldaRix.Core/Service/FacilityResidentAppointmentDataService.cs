using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityResidentAppointmentDataService
    {
        private static FacilityResidentAppointmentRepository _repository = new FacilityResidentAppointmentRepository();

        public async Task<List<FacilityResidentAppointment>> GetAllByFacilityId(int page, int pageSize, int facilityId, bool isToday)
        {
            var list = await _repository.GetAllByFacilityId(page, pageSize, facilityId, isToday);
            return list;
        }

        public async Task<string> Save(FacilityResidentAppointment f)
        {
            string s = await _repository.Save(f);
            return s;
        }

        public async Task<string> Delete(int facilityResidentAppointmentId, int updatedById)
        {
            string s = await _repository.Delete(facilityResidentAppointmentId, updatedById);
            return s;
        }
    }
}
