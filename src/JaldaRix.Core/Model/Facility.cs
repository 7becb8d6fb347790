/*
 * Carries a facility's id, name and address, with all members preserved from the Xamarin linker.
 */
using Xamarin.Forms.Internals;

namespace JaldaRix.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Facility
    {
        public int FacilityId { get; set; }
        public string FacilityName { get; set; }
        public string Address { get; set; }
    }
}
