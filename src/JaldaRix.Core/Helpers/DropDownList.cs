/*
 * A shown text and its value, one entry of a choice list.
 */
namespace JaldaRix.Core.Helpers
{
    public class DropDownList
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
