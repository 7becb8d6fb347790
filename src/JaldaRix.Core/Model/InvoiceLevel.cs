/*
 * A level an invoice can point to, by id and name.
 */
namespace JaldaRix.Core.Model
{
    public class InvoiceLevel
    {
        public int InvoiceLevelId { get; set; }
        public string LevelName { get; set; }
    }
}
