// Stand-in for the JaldaRix backend (not the real one): the body Core posts for a progress note
// (Core's FacilityResidentProgressNote is internal).
namespace JaldaRix.Api.Data
{
    public class NoteBody
    {
        public int FacilityResidentProgressNoteId { get; set; }
        public int UpdatedById { get; set; }
        public int FacilityResidentId { get; set; }
        public int? GenericPersonnelId { get; set; }
        public string Description { get; set; }
        public int? FacilityResidentProgressNotePretextId { get; set; }
    }
}
