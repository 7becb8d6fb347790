// Stand-in for the JaldaRix backend (not the real one): a user who signs in, with the facilities he may work in.
namespace JaldaRix.Api.Data
{
    public class UserAccount
    {
        public int UserId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        // licensee, franchisee, facilityadmin, caregiver, ...
        public string Role { get; set; }
        public List<int> FacilityIds { get; set; } = new List<int>();
        public int CurrentFacilityId { get; set; }
        public int GenericPersonnelId { get; set; }
    }
}
