/*
 * Lists, saves and deletes facility events through a single static repository, awaiting one call
 * per method and returning its result unchanged. The three list reads differ only in how the set
 * is chosen: all events for a user and facility, a start and end window, or a page.
 */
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
            return await _facilityEventRepository.GetAllEvents(userId, facilityId);
        }
        
        /// <summary>
        /// start and end are strings forwarded without parsing, so the caller must match the format
        /// the repository expects.
        /// </summary>
        public async Task<List<FacilityEvent>> GetAllEventsOnChange(int userId, int facilityId, string start, string end)
        {
            return await _facilityEventRepository.GetAllEventsOnChange(userId, facilityId, start, end);
        }

        /// <summary>
        /// page and pageSize are not checked here, so zero or negative values reach the repository
        /// as given.
        /// </summary>
        public async Task<List<FacilityEvent>> GetAllByFacilityId(int page, int pageSize, int facilityId, bool isToday)
        {
            return await _facilityEventRepository.GetAllByFacilityId(page, pageSize, facilityId, isToday);
        }

        public async Task<string> Save(FacilityEvent f)
        {
            return await _facilityEventRepository.Save(f);
        }

        /// <summary>
        /// The parameter keeps the name facilityResidentAppointmentId and is forwarded unchanged to
        /// this repository's Delete.
        /// </summary>
        public async Task<string> Delete(int facilityResidentAppointmentId, int updatedById)
        {
            return await _facilityEventRepository.Delete(facilityResidentAppointmentId, updatedById);
        }
    }
}
