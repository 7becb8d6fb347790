/*
 * Lists, fetches, saves, deletes and downloads a personnel member's criminal record statements.
 * Each method awaits one call on a static repository that all instances share. Results, including
 * the strings from writes and downloads, come back unchanged, and repository exceptions propagate
 * to the caller.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityPersonnelCriminalRecordStatementDataService
    {
        /// <summary>
        /// A static repository, created once when this type is first used and shared by every
        /// instance.
        /// </summary>
        private static FacilityPersonnelCriminalRecordStatementRepository _FacilityPersonnelCriminalRecordStatement = new FacilityPersonnelCriminalRecordStatementRepository();

        public async Task<List<FacilityPersonnelCriminalRecordStatement>> GetAllByPersonnel(int facilityPersonnelId)
        {
            return await _FacilityPersonnelCriminalRecordStatement.GetAllByPersonnel(facilityPersonnelId);
        }
        /// <summary>
        /// Needs both the statement ID and the personnel ID, forwarded in this order. Both are int,
        /// so the compiler does not check their order.
        /// </summary>
        public async Task<FacilityPersonnelCriminalRecordStatement> GetById(int facilityPersonnelCriminalRecordStatementId, int facilityPersonnelId)
        {
            return await _FacilityPersonnelCriminalRecordStatement.GetById(facilityPersonnelCriminalRecordStatementId, facilityPersonnelId);
        }
        public async Task<string> Delete(int facilityPersonnelCriminalRecordStatementId, int updatedById)
        {
            return await _FacilityPersonnelCriminalRecordStatement.Delete(facilityPersonnelCriminalRecordStatementId, updatedById);
        }
        public async Task<string> GetDownload(int facilityPersonnelCriminalRecordStatementId)
        {
            return await _FacilityPersonnelCriminalRecordStatement.GetDownload(facilityPersonnelCriminalRecordStatementId);
        }

        /// <summary>
        /// The statement object goes to the repository as it is, with no validation here.
        /// </summary>
        public async Task<string> SaveCriminalRecord(FacilityPersonnelCriminalRecordStatement f)
        {

            return await _FacilityPersonnelCriminalRecordStatement.SaveCriminalRecord(f);

        }
    }
}
