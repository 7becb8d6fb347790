/*
 * One line of an invoice, tied to it by InvoiceId: an activity with an optional date range,
 * quantity, rate and amount. Amount is stored as given, not computed from Quantity times Rate
 * here. The Str members are separate display texts of the dates and money values.
 */
using System;

namespace JaldaRix.Core.Model
{
    public class InvoiceDetail
    {
        public int InvoiceDetailId { get; set; }
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public int InvoiceActivityId { get; set; }
        public string InvoiceActivityName { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int Quantity { get; set; }
        public decimal Rate { get; set; }
        public decimal Amount { get; set; }
        public string UpdateRemarks { get; set; }
        public int UpdatedById { get; set; }
        public string StrDateFrom { get; set; }
        public string StrDateTo { get; set; }
        public string StrRate { get; set; }
        public string StrAmount { get; set; }
    }
}
