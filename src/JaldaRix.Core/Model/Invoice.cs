/*
 * One invoice of a facility resident: its number, billing details, dates, terms, balance due and
 * audit ids. InvoiceLevelId is nullable, so an invoice may have no level. The Str-prefixed members
 * hold the invoice number, dates, terms and balance as display text. Nothing here derives them
 * from the typed members, so each pair is set on its own. Both dates are plain DateTime and
 * default to DateTime.MinValue when unset.
 */
using System;

namespace JaldaRix.Core.Model
{
    public class Invoice
    {
        public int InvoiceId { get; set; }
        public int FacilityResidentId { get; set; }
        public int FacilityId { get; set; }
        public int? InvoiceLevelId { get; set; }
        public string InvoiceNumber { get; set; }
        public string CommunityCareAgency { get; set; }
        public string BillingFacilityName { get; set; }
        public string BillStreetAddress { get; set; }
        public string BillCity { get; set; }
        public string BillCountry { get; set; }
        public string BillEmailAddress { get; set; }
        public bool IsBillSwitch { get; set; }
        public bool IsBillSwitchContact2 { get; set; }
        public DateTime InvoiceDate { get; set; }
        public DateTime DueDate { get; set; }
        public string Terms { get; set; }
        public decimal BalanceDue { get; set; }
        public string UpdateRemarks { get; set; }
        // true: a new invoice, not saved yet
        public bool IsDeleted { get; set; }
        public int CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public int UpdatedById { get; set; }
        public string StrInvoiceNo { get; set; }
        public string StrInvoiceDate { get; set; }
        public string StrDueDate { get; set; }
        public string StrTerms { get; set; }
        public string StrBalanceDue { get; set; }
    }
}
