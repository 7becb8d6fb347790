// Stand-in for the JaldaRix backend (not the real one): a person's employment in one facility.
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Data
{
    public class StaffRow : FacilityPersonnel
    {
        public int FacilityId { get; set; }
    }
}
