namespace JaldaRix.Core.Model
{
    // A resident's progress note, or one of the pre-texts a note can start from.
    public class ProgressNote
    {
        public int FacilityResidentProgressNoteId { get; set; }
        public int FacilityResidentProgressNotePretextId { get; set; }
        public string PreText { get; set; }
        public string Description { get; set; }
        public string EnteredBy { get; set; }
        /// <summary>
        /// Held as text, so it compares and sorts as a string, not as a date.
        /// </summary>
        public string ProgressNoteDate { get; set; }
    }
}
