/*
 * Loads, saves and downloads a resident's death report by awaiting one static repository that all
 * instances share. Each method forwards its argument untouched and returns the repository's
 * result.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class DeathReportDataService
    {
        private static DeathReportRepository _deathReportRepository = new DeathReportRepository();

        public async Task<DeathReport> GetByResidentId(int residentId)
        {
            return await _deathReportRepository.GetByResidentId(residentId);
        }
        /// <summary>
        /// The model goes to the repository with no validation here, and its string result comes
        /// back as the repository produced it.
        /// </summary>
        public async Task<string> PostSave(DeathReport model)
        {
            return await _deathReportRepository.PostSave(model);
        }
        public async Task<string> GetDownload(int facilityResidentDeathReportId)
        {
            return await _deathReportRepository.GetDownload(facilityResidentDeathReportId);
        }
    }
}
