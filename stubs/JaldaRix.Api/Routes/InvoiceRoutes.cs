// Stand-in for the JaldaRix backend (not the real one): api/Invoice (a resident's invoices and their lines).
using System.Globalization;
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class InvoiceRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/Invoice");
            Invoice Find(int id) => store.Find(store.Invoices, id, nameof(Invoice.InvoiceId));
            IEnumerable<InvoiceDetail> Lines(int invoiceId) =>
                store.InvoiceDetails.Where(d => d.InvoiceId == invoiceId).OrderBy(d => d.DateFrom).Select(d => Describe(store, d));

            api.GetList("GetAllInvoiceByFacilityIdAndResidentId/{facilityId}/{residentId}", (int facilityId, int residentId) =>
                Reply.Json(store.Invoices.Where(i => i.FacilityId == facilityId && i.FacilityResidentId == residentId)
                    .OrderByDescending(i => i.InvoiceDate).Select(Describe)));

            api.GetList("GetAllInvoiceDetails/{invoiceId}", (int invoiceId) => Reply.Json(Lines(invoiceId)));

            api.GetObject("GetInvoiceDetailById/{id}", (int id) =>
                store.Find(store.InvoiceDetails, id, nameof(InvoiceDetail.InvoiceDetailId)) is { } d ? Reply.Json(Describe(store, d)) : Reply.Null);

            api.GetList("GetAllInvoiceLevel", () => Reply.Json(store.InvoiceLevels));

            // invoiceId 0: a new invoice filled from the resident and the facility, IsDeleted = true (not saved yet).
            api.GetObject("GetAddEditByFacilityIdAndResidentId/{invoiceId}/{facilityId}/{residentId}/{userId}",
                (int invoiceId, int facilityId, int residentId, int userId) =>
                {
                    if (invoiceId != 0)
                    {
                        return Find(invoiceId) is { } invoice ? Reply.Json(Describe(invoice)) : Reply.Null;
                    }
                    var r = store.Resident(residentId);
                    var facility = store.Facility(facilityId);
                    if (r == null || facility == null)
                    {
                        return Reply.Null;
                    }
                    var second = r.IsBillSwitchContact2 && !r.IsBillSwitch;
                    return Reply.Json(Describe(new Invoice
                    {
                        FacilityId = facilityId,
                        FacilityResidentId = residentId,
                        InvoiceNumber = NextNumber(store),
                        BillingFacilityName = facility.FacilityName,
                        BillStreetAddress = second ? r.Contact2Address : r.Contact1Address,
                        BillCity = second ? r.Contact2City : r.Contact1City,
                        BillCountry = second ? r.Contact2State : r.Contact1State,
                        BillEmailAddress = second ? r.Contact2Email : r.Contact1Email,
                        IsBillSwitch = r.IsBillSwitch,
                        IsBillSwitchContact2 = r.IsBillSwitchContact2,
                        InvoiceDate = DateTime.Today,
                        DueDate = DateTime.Today.AddDays(30),
                        Terms = "Net 30",
                        IsDeleted = true,
                        CreatedById = userId,
                        CreatedDate = DateTime.Now
                    }));
                });

            api.PostText("PostAddEditInvoice", async (HttpRequest request) =>
            {
                var invoice = await Body.Read<Invoice>(request);
                if (store.Resident(invoice.FacilityResidentId) == null || store.Facility(invoice.FacilityId) == null)
                {
                    return Reply.Error("resident and facility are required");
                }
                invoice.IsDeleted = false;
                invoice.InvoiceNumber = string.IsNullOrEmpty(invoice.InvoiceNumber) ? NextNumber(store) : invoice.InvoiceNumber;
                invoice.BalanceDue = store.InvoiceDetails.Where(d => d.InvoiceId == invoice.InvoiceId).Sum(d => d.Amount);
                return store.Save(store.Invoices, invoice, nameof(Invoice.InvoiceId)) ? Reply.Ok : Reply.Error("invoice not found");
            });

            // Amount = quantity x rate when not given; the invoice's balance follows its lines.
            api.PostText("PostAddEditInvoiceDetail", async (HttpRequest request) =>
            {
                var line = await Body.Read<InvoiceDetail>(request);
                var invoice = Find(line.InvoiceId);
                if (invoice == null)
                {
                    return Reply.Error("invoice not found");
                }
                line.Amount = line.Amount == 0 ? line.Quantity * line.Rate : line.Amount;
                if (!store.Save(store.InvoiceDetails, line, nameof(InvoiceDetail.InvoiceDetailId)))
                {
                    return Reply.Error("invoice line not found");
                }
                invoice.BalanceDue = store.InvoiceDetails.Where(d => d.InvoiceId == invoice.InvoiceId).Sum(d => d.Amount);
                return Reply.Ok;
            });

            api.GetText("GetDeleteInvoice/{id}/{userId}", (int id, int userId) =>
            {
                if (!store.Remove(store.Invoices, id, nameof(Invoice.InvoiceId)))
                {
                    return Reply.Error("invoice not found");
                }
                store.InvoiceDetails.RemoveAll(d => d.InvoiceId == id);
                return Reply.Ok;
            });

            api.GetText("GetDeleteInvoiceDetail/{id}/{userId}", (int id, int userId) =>
            {
                var line = store.Find(store.InvoiceDetails, id, nameof(InvoiceDetail.InvoiceDetailId));
                if (line == null)
                {
                    return Reply.Error("invoice line not found");
                }
                store.InvoiceDetails.Remove(line);
                var invoice = Find(line.InvoiceId);
                if (invoice != null)
                {
                    invoice.BalanceDue = store.InvoiceDetails.Where(d => d.InvoiceId == invoice.InvoiceId).Sum(d => d.Amount);
                }
                return Reply.Ok;
            });

            api.GetText("GetDownloadInvoice/{invoiceId}", (int invoiceId) =>
            {
                var invoice = Find(invoiceId);
                if (invoice == null)
                {
                    return Reply.Error("invoice not found");
                }
                var header = new[]
                {
                    "Invoice: " + invoice.InvoiceNumber, "Resident: " + Store.FullName(store.Resident(invoice.FacilityResidentId)),
                    "Bill to: " + invoice.BillStreetAddress + ", " + invoice.BillCity + ", " + invoice.BillCountry,
                    "Invoice date: " + Dates.Day(invoice.InvoiceDate), "Due date: " + Dates.Day(invoice.DueDate), "Terms: " + invoice.Terms, ""
                };
                var lines = Lines(invoiceId).Select(d => $"{d.StrDateFrom} - {d.StrDateTo}  {d.InvoiceActivityName}  {d.Quantity} x {d.StrRate} = {d.StrAmount}");
                return Reply.Json(store.AddPdf("invoice-" + invoiceId, "Invoice",
                    header.Concat(lines).Append("").Append("Balance due: " + Money(invoice.BalanceDue))));
            });
        }

        // A plain number: the page parses StrBalanceDue back with Convert.ToDecimal.
        private static string Money(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        private static string NextNumber(Store store) => $"INV-{DateTime.Today:yyyy}-{store.NextId()}";

        private static Invoice Describe(Invoice i)
        {
            i.StrInvoiceNo = i.InvoiceNumber;
            i.StrInvoiceDate = Dates.Day(i.InvoiceDate);
            i.StrDueDate = Dates.Day(i.DueDate);
            i.StrTerms = i.Terms;
            i.StrBalanceDue = Money(i.BalanceDue);
            return i;
        }

        private static InvoiceDetail Describe(Store store, InvoiceDetail d)
        {
            d.InvoiceNo = store.Find(store.Invoices, d.InvoiceId, nameof(Invoice.InvoiceId))?.InvoiceNumber;
            d.InvoiceActivityName = "Care and supervision";
            d.StrDateFrom = Dates.Day(d.DateFrom);
            d.StrDateTo = Dates.Day(d.DateTo);
            d.StrRate = Money(d.Rate);
            d.StrAmount = Money(d.Amount);
            return d;
        }
    }
}
