// Stand-in for the JaldaRix backend (not the real one): a room and the facility it is in.
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Data
{
    public class Room : FacilityRoom
    {
        public int FacilityId { get; set; }
    }
}
