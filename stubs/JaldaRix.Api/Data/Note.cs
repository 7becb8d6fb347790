// Stand-in for the JaldaRix backend (not the real one): a progress note and whose it is.
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Data
{
    public class Note : ProgressNote
    {
        public int FacilityResidentId { get; set; }
        public int GenericPersonnelId { get; set; }
        public int UpdatedById { get; set; }
        public DateTime Date { get; set; }
    }
}
