/*
 * Room record whose RoomStr gives the room number for display.
 */
namespace JaldaRix.Core.Model
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class FacilityRoom
    {
        public int FacilityRoomId { get; set; }
        public string RoomNo { get; set; }
        /// <summary>
        /// A null or empty RoomNo yields "N/A"; a whitespace-only number is returned as it is.
        /// </summary>
        public string RoomStr
        {
            get
            {
                if (string.IsNullOrEmpty(this.RoomNo))
                {
                    return "N/A";
                }

                return this.RoomNo;
            }
        }
        public FacilityRoom()
        {

        }
    }
}
