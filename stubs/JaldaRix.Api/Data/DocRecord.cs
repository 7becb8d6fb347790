// Stand-in for the JaldaRix backend (not the real one): one required document of one resident or person.
namespace JaldaRix.Api.Data
{
    public class DocRecord
    {
        public int Id { get; set; }
        public int DocNameId { get; set; }
        // FacilityResidentId or GenericPersonnelId.
        public int OwnerId { get; set; }
        public bool ForPersonnel { get; set; }
        public int? FileId { get; set; }
        public string EnvelopeId { get; set; }
    }
}
