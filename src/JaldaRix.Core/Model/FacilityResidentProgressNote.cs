/*
 * Plain progress note record; declared without an access modifier, so it is internal and visible
 * only inside this assembly.
 */
namespace JaldaRix.Core.Model
{
    class FacilityResidentProgressNote
    {
        public int FacilityResidentProgressNoteId { get; set; }
        public int UpdatedById { get; set; }
        public int FacilityResidentId { get; set; }
        public int? GenericPersonnelId { get; set; }
        public string Description { get; set; }
        public int? FacilityResidentProgressNotePretextId { get; set; }
    }
}
