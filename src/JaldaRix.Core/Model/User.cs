/*
 * A user with API token, role, current facility, an optional resident id and a login status.
 */
namespace JaldaRix.Core.Model
{
    public class User
    {
        public int UserId { get; set; }
        public string ApiToken { get; set; }
        public string Role { get; set; }
        public int CurrentFacilityId { get; set; }
        public string CurrentFacilityName { get; set; }
        public int? FacilityResidentId { get; set; }
        public string LoginStatus { get; set; }
    }
}
