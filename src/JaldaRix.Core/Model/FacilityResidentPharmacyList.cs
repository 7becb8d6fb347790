/*
 * Plain record of one pharmacy: its id, name, contact details and telephone number, with no logic.
 */
namespace JaldaRix.Core.Model
{
    public class FacilityResidentPharmacyList
    {
        public int FacilityResidentPharmacyListId { get; set; }
        public string PharmacyName { get; set; }
        public string ContactInfo { get; set; }
        public string TelephoneNo { get; set; }
        public FacilityResidentPharmacyList()
        {

        }
    }
}
