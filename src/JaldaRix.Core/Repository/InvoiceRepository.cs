/*
 * Client for the invoice endpoints: it lists invoices and their detail lines for a resident, loads
 * a single invoice or line for editing, and saves, deletes and downloads them. Every method sends
 * one request through RestClient.GetClientInstance and reads the whole body as text before
 * deciding the outcome. List readers accept only bodies starting with "[", single-record readers
 * defer to RestClient.IsErrorRecord, and write and delete calls reduce the reply to "error" or an
 * empty string.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace JaldaRix.Core.Repository
{
    public class InvoiceRepository
    {
        /// <summary>
        /// Accepts only a body whose first character is "[". An empty array gives an empty list,
        /// while an error object or a body with leading whitespace gives null.
        /// </summary>
        public async Task<List<Invoice>> GetAllInvoiceByFacilityIdAndResidentId(int facilityId, int residentId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/Invoice/GetAllInvoiceByFacilityIdAndResidentId/{facilityId.ToString()}/{residentId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (!jsonString.StartsWith("["))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<Invoice>>(jsonString);
        }

        //GetAllInvoiceDetails
        public async Task<List<InvoiceDetail>> GetAllInvoiceDetails(int invoiceId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/Invoice/GetAllInvoiceDetails/{invoiceId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (!jsonString.StartsWith("["))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<InvoiceDetail>>(jsonString);
        }


        //GetAddEditByFacilityIdAndResidentId
        public async Task<Invoice> GetAddEditByFacilityIdAndResidentId(int invoiceId,int facilityId, int residentId, int userId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/Invoice/GetAddEditByFacilityIdAndResidentId/{invoiceId.ToString()}/{facilityId.ToString()}/{residentId.ToString()}/{userId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (RestClient.IsErrorRecord(response, jsonString))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<Invoice>(jsonString);
        }


        //GetInvoiceDetailById
        public async Task<InvoiceDetail> GetInvoiceDetailById(int invoiceDetailId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/Invoice/GetInvoiceDetailById/{invoiceDetailId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (RestClient.IsErrorRecord(response, jsonString))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<InvoiceDetail>(jsonString);
        }

        /// <summary>
        /// Unlike the other list readers here, this one tests for the text "error" instead of a
        /// leading "[", so any body without that text is deserialized.
        /// </summary>
        public async Task<List<InvoiceLevel>> GetAllInvoiceLevel()
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/Invoice/GetAllInvoiceLevel/");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<InvoiceLevel>>(jsonString);
        }


        /// <summary>
        /// Collapses the reply to two values: "error" when the decoded string contains that text,
        /// and "" otherwise, including when the server returns null or an empty string. The
        /// server's message itself is not returned.
        /// </summary>
        public async Task<string> PostAddEditInvoice(Invoice m)
        {
            var content = new StringContent(JsonConvert.SerializeObject(m), Encoding.UTF8, "application/json");

            var url = $"api/Invoice/PostAddEditInvoice/";
            var response = await RestClient.GetClientInstance().PostAsync(url, content);

            var jsonString = await response.Content.ReadAsStringAsync();
            // The body must be a JSON string literal or null; for example, a reply of "\"error:
            // duplicate\"" decodes to error: duplicate, and the method returns "error".
            string result = JsonConvert.DeserializeObject<String>(jsonString);

            if (String.IsNullOrEmpty(result))
            {
                return "";
            }
            else
            {
                if (result.Contains("error"))
                {
                    return "error";
                }
                return "";
            }
        }


        /// <summary>
        /// Handles the reply the same way as PostAddEditInvoice, applied to a single detail line.
        /// </summary>
        public async Task<string> PostAddEditInvoiceDetail(InvoiceDetail m)
        {
            var content = new StringContent(JsonConvert.SerializeObject(m), Encoding.UTF8, "application/json");

            var url = $"api/Invoice/PostAddEditInvoiceDetail/";
            var response = await RestClient.GetClientInstance().PostAsync(url, content);

            var jsonString = await response.Content.ReadAsStringAsync();
            string result = JsonConvert.DeserializeObject<String>(jsonString);

            if (String.IsNullOrEmpty(result))
            {
                return "";
            }
            else
            {
                if (result.Contains("error"))
                {
                    return "error";
                }
                return "";
            }
        }


        /// <summary>
        /// Returns the decoded string from the download endpoint. The try turns network and parse
        /// failures into null, and because parsing happens before the "error" test, an error body
        /// that is a JSON object lands in the catch.
        /// </summary>
        public async Task<string> GetDownloadInvoice(int invoiceId)
        {
            try
            {
                HttpResponseMessage response = new HttpResponseMessage();

                response = await RestClient.GetClientInstance().GetAsync($"api/Invoice/GetDownloadInvoice/{invoiceId.ToString()}");

                var jsonString = await response.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<string>(jsonString);

                if (jsonString.Contains("error"))
                {
                    return null;
                }
                return result;
            }
            catch (Exception e)
            {

                return null;
            }
        }

        /// <summary>
        /// Deletion goes out as a GET with the invoice id and the acting user id. It returns
        /// "error" when the body contains that text and "" otherwise.
        /// </summary>
        public async Task<string> DeleteInvoice(int invoiceId, int userId )
        {
         
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/Invoice/GetDeleteInvoice/{invoiceId.ToString()}/{userId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return "error";
            }
            // Parsing as object still runs on success, so malformed JSON in a success reply throws
            // to the caller instead of returning "".
            var result = JsonConvert.DeserializeObject<object>(jsonString);
            return "";
        }

        /// <summary>
        /// Same flow as DeleteInvoice, for one detail line.
        /// </summary>
        public async Task<string> DeleteInvoiceDetail(int invoiceDetailId, int userId)
        {

            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/Invoice/GetDeleteInvoiceDetail/{invoiceDetailId.ToString()}/{userId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return "error";
            }
            var result = JsonConvert.DeserializeObject<object>(jsonString);
            return "";
        }
    }
}
