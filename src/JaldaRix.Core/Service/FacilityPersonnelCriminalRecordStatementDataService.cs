using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class FacilityPersonnelCriminalRecordStatementDataService
    {
        private static FacilityPersonnelCriminalRecordStatementRepository _FacilityPersonnelCriminalRecordStatement = new FacilityPersonnelCriminalRecordStatementRepository();

        public async Task<List<FacilityPersonnelCriminalRecordStatement>> GetAllByPersonnel(int facilityPersonnelId)
        {
            var list = await _FacilityPersonnelCriminalRecordStatement.GetAllByPersonnel(facilityPersonnelId);
            return list;
        }
        public async Task<FacilityPersonnelCriminalRecordStatement> GetById(int facilityPersonnelCriminalRecordStatementId, int facilityPersonnelId)
        {
            FacilityPersonnelCriminalRecordStatement f = await _FacilityPersonnelCriminalRecordStatement.GetById(facilityPersonnelCriminalRecordStatementId, facilityPersonnelId);
            return f;
        }
        public async Task<string> Delete(int facilityPersonnelCriminalRecordStatementId, int updatedById)
        {
            string s = await _FacilityPersonnelCriminalRecordStatement.Delete(facilityPersonnelCriminalRecordStatementId, updatedById);
            return s;
        }
        public async Task<string> GetDownload(int facilityPersonnelCriminalRecordStatementId)
        {
            return await _FacilityPersonnelCriminalRecordStatement.GetDownload(facilityPersonnelCriminalRecordStatementId);
        }

        public async Task<string> SaveCriminalRecord(FacilityPersonnelCriminalRecordStatement f)
        {

            return await _FacilityPersonnelCriminalRecordStatement.SaveCriminalRecord(f);

        }
    }
}
