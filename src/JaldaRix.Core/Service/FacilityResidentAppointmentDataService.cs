/*
 * Pages, saves and deletes a facility's resident appointments. Each method awaits one call on a
 * static repository that all instances share.
 */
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

        /// <summary>
        /// isToday is passed along with the paging values. The repository decides how it narrows
        /// the result, not this method.
        /// </summary>
        public async Task<List<FacilityResidentAppointment>> GetAllByFacilityId(int page, int pageSize, int facilityId, bool isToday)
        {
            return await _repository.GetAllByFacilityId(page, pageSize, facilityId, isToday);
        }

        public async Task<string> Save(FacilityResidentAppointment f)
        {
            return await _repository.Save(f);
        }

        public async Task<string> Delete(int facilityResidentAppointmentId, int updatedById)
        {
            return await _repository.Delete(facilityResidentAppointmentId, updatedById);
        }
    }
}
