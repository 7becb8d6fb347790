/*
 * Handles a resident's invoices and their detail lines for a facility: listing, loading for add or
 * edit, saving, deleting and downloading. Each method awaits one call on a static repository that
 * all instances share and returns the result unchanged. Invoices and details use separate calls,
 * each keyed by its own ID.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class InvoiceDataService
    {
        private static InvoiceRepository _invoiceRepository = new InvoiceRepository();

        public async Task<List<Invoice>> GetAllInvoiceByFacilityIdAndResidentId(int facilityId, int residentId)
        {
            return await _invoiceRepository.GetAllInvoiceByFacilityIdAndResidentId(facilityId, residentId);
        }
        public async Task<List<InvoiceDetail>> GetAllInvoiceDetails(int invoiceId)
        {
            return await _invoiceRepository.GetAllInvoiceDetails(invoiceId);
        }

        /// <summary>
        /// Takes invoiceId first, then the facility, resident and user IDs. All four are int, so
        /// the compiler does not check their order at call sites.
        /// </summary>
        public async Task<Invoice> GetAddEditByFacilityIdAndResidentId(int invoiceId, int facilityId, int residentId, int userId)
        {
            return await _invoiceRepository.GetAddEditByFacilityIdAndResidentId(invoiceId, facilityId, residentId, userId);
        }

        public async Task<InvoiceDetail> GetInvoiceDetailById(int invoiceDetailsId)
        {
            return await _invoiceRepository.GetInvoiceDetailById(invoiceDetailsId);
        }

        public async Task<List<InvoiceLevel>> GetAllInvoiceLevel()
        {
            return await _invoiceRepository.GetAllInvoiceLevel();
        }

        /// <summary>
        /// Invoice and InvoiceDetail saves are separate calls. The model is sent as it is, and the
        /// string result is returned unread.
        /// </summary>
        public async Task<string> PostAddEditInvoice(Invoice model)
        {
            return await _invoiceRepository.PostAddEditInvoice(model);

        }

        public async Task<string> PostAddEditInvoiceDetail(InvoiceDetail model)
        {
            return await _invoiceRepository.PostAddEditInvoiceDetail(model);

        }

        public async Task<string> GetDownloadInvoice(int invoiceId)
        {
            return await _invoiceRepository.GetDownloadInvoice(invoiceId);
        }

        /// <summary>
        /// Both deletes take the acting user ID after the record ID, and invoice and detail deletes
        /// go to different repository methods.
        /// </summary>
        public async Task<string> DeleteInvoice(int invoiceId, int userId)
        {
            return await _invoiceRepository.DeleteInvoice(invoiceId, userId);
        }

        public async Task<string> DeleteInvoiceDetail(int invoiceDetailId, int userId)
        {
            return await _invoiceRepository.DeleteInvoiceDetail(invoiceDetailId, userId);
        }


    }
}
