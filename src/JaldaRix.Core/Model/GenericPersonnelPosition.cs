/*
 * Plain position record: an id, a name, a lock flag and a code, with no logic.
 */
namespace JaldaRix.Core.Model
{
    public class GenericPersonnelPosition
    {
        public int GenericPersonnelPositionId { get; set; }
        public string PositionName { get; set; }
        public bool IsLocked { get; set; }
        public string Code { get; set; }
    }
}
