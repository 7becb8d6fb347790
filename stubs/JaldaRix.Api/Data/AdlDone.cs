// Stand-in for the JaldaRix backend (not the real one): an ADL set-up marked done for one day.
namespace JaldaRix.Api.Data
{
    public class AdlDone
    {
        public int ActivityLogListId { get; set; }
        public int ActivityLogId { get; set; }
        public DateTime Date { get; set; }
        public DateTime TimeDone { get; set; }
        // The button the caregiver pressed: Yes, No, Resident Refused (RR), Resident Not Available (RNA).
        public string Comments { get; set; }
        public string UpdateRemarks { get; set; }
        public int UpdatedById { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
