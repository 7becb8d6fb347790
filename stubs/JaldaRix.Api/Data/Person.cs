// Stand-in for the JaldaRix backend (not the real one): a person of the staff, a physician or a specialist.
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Data
{
    public class Person : GenericPersonnel
    {
        public const string Staff = "staff";
        public const string Physician = "physician";
        public const string Specialist = "specialist";

        public string Kind { get; set; } = Staff;
        // For specialists: the facility they serve, 0 for all.
        public int FacilityId { get; set; }
    }
}
