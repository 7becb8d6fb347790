// Stand-in for the JaldaRix backend (not the real one): a required document, for residents or for personnel.
namespace JaldaRix.Api.Data
{
    public class DocName
    {
        public int Id { get; set; }
        public string Name { get; set; }
        // Set when the document is signed through DocuSign.
        public string DocusignTemplateId { get; set; }
        public bool ForPersonnel { get; set; }
    }
}
