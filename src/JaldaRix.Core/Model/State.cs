/*
 * A state, carrying only its long name.
 */
namespace JaldaRix.Core.Model
{
    public class State
    {
        public string LongName { get; set; }
    }
}
