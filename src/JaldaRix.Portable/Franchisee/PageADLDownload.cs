/*
 * Alters the progress download page in two places only: its title and GetDownload. GetDownload
 * passes the resident, date range and facility unchanged to the resident data service's ADL
 * download and returns that task.
 */
using System.Threading.Tasks;
using JaldaRix.Core.Service;

namespace JaldaRix.Portable.Franchisee
{
    // PageProgressDownload's page and date range, for the ADL report.
    public class PageADLDownload : PageProgressDownload
    {
        private readonly FacilityResidentDataService _residentDataService = new FacilityResidentDataService();

        public PageADLDownload(int residentId, string residentName)
            : base(residentId, residentName)
        {
            Title = "Download ADL";
        }

        protected override Task<string> GetDownload(int residentId, string dateFrom, string dateTo, int facilityId)
        {
            return _residentDataService.GetDownloadADL(residentId, dateFrom, dateTo, facilityId);
        }
    }
}
