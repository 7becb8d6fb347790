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
            var list = await _invoiceRepository.GetAllInvoiceByFacilityIdAndResidentId(facilityId, residentId);
            return list;
        }
        public async Task<List<InvoiceDetail>> GetAllInvoiceDetails(int invoiceId)
        {
            var list = await _invoiceRepository.GetAllInvoiceDetails(invoiceId);
            return list;
        }

        public async Task<Invoice> GetAddEditByFacilityIdAndResidentId(int invoiceId, int facilityId, int residentId, int userId)
        {
            Invoice f = await _invoiceRepository.GetAddEditByFacilityIdAndResidentId(invoiceId, facilityId, residentId, userId);
            return f;
        }

        public async Task<InvoiceDetail> GetInvoiceDetailById(int invoiceDetailsId)
        {
            var item = _invoiceRepository.GetInvoiceDetailById(invoiceDetailsId);
            return await item;
        }

        public async Task<List<InvoiceLevel>> GetAllInvoiceLevel()
        {
            var list = await _invoiceRepository.GetAllInvoiceLevel();
            return list;
        }

        public async Task<string> PostAddEditInvoice(Invoice model)
        {
            var item = _invoiceRepository.PostAddEditInvoice(model);

            return await item;
        }

        public async Task<string> PostAddEditInvoiceDetail(InvoiceDetail model)
        {
            var item = _invoiceRepository.PostAddEditInvoiceDetail(model);

            return await item;
        }

        public async Task<string> GetDownloadInvoice(int invoiceId)
        {
            return await _invoiceRepository.GetDownloadInvoice(invoiceId);
        }

        public async Task<string> DeleteInvoice(int invoiceId, int userId)
        {
            var item = _invoiceRepository.DeleteInvoice(invoiceId, userId);
            return await item;
        }

        public async Task<string> DeleteInvoiceDetail(int invoiceDetailId, int userId)
        {
            var item = _invoiceRepository.DeleteInvoiceDetail(invoiceDetailId, userId);
            return await item;
        }


    }
}
