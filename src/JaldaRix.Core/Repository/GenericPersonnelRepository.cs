/*
 * Wraps the personnel, caregiver and required-document endpoints of the web API as async methods.
 * Each method sends one request through the client from RestClient.GetClientInstance and turns the
 * reply body into a model, a string or null. The read methods share one pattern: fetch, read the
 * whole body as text, test it for an error marker, then deserialize with Json.NET. The update
 * methods copy a chosen subset of fields from the caller's GenericPersonnel into a fresh instance,
 * so only those values are sent and the rest go out at their defaults. No state is kept between
 * calls, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace JaldaRix.Core.Repository
{
    public class  GenericPersonnelRepository : BaseRepository
    {
        /// <summary>
        /// Returns the caregivers for a facility, or null when the body contains the lowercase text
        /// "error" anywhere. The HTTP status code is not consulted, so a failing status whose body
        /// lacks that text still goes on to deserialization.
        /// </summary>
        public async Task<List<GenericPersonnel>> GetAllCaregiverByFacility(int facilityId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            // The path is relative, so it resolves against the client's base address; for example,
            // facility 7 requests api/GenericPersonnel/GetAllCaregiverByFacility/7.
            response = await RestClient.GetClientInstance().GetAsync($"api/GenericPersonnel/GetAllCaregiverByFacility/{facilityId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<GenericPersonnel>>(jsonString);
        }

        /// <summary>
        /// Uses the same fetch, check and deserialize steps as GetAllCaregiverByFacility, against
        /// the specialist endpoint.
        /// </summary>
        public async Task<List<GenericPersonnel>> GetAllSpecialistByFacility(int facilityId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/GenericPersonnel/GetAllSpecialistByFacility/{facilityId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<GenericPersonnel> >(jsonString);
        }



        /// <summary>
        /// Although it is keyed by a single user id, the reply is read as a list, so an empty JSON
        /// array yields an empty list rather than null.
        /// </summary>
        public async Task<List<GenericPersonnel>> GetCaregiverByUserId(int userId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/GenericPersonnel/GetCaregiverByUserId/{userId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<List<GenericPersonnel>>(jsonString);
        }

        /// <summary>
        /// Deserializing to object leaves the shape to the server: Json.NET returns a JObject, a
        /// JArray or a plain value, and callers must inspect it themselves.
        /// </summary>
        public async Task<object> GetPersonnelByUserId(int userId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/GenericPersonnel/GetPersonnelByUserId/{userId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<object>(jsonString);
        }

        /// <summary>
        /// Same flow as GetPersonnelByUserId against the id endpoint; depending on what the server
        /// sends, the result may be a primitive such as a long or a JSON token.
        /// </summary>
        public async Task<object> GetPersonnelIdByUserId(int userId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/GenericPersonnel/GetPersonnelIdByUserId/{userId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<object>(jsonString);
        }


        public async Task<GenericPersonnel> GetCaregiverDetails(int userId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/GenericPersonnel/GetCaregiverDetails/{userId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();



            // Unlike the list readers, this method hands the failure decision to
            // RestClient.IsErrorRecord, which receives both the response and its body.
            if (RestClient.IsErrorRecord(response, jsonString))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<GenericPersonnel>(jsonString);
        }


        /// <summary>
        /// Sends the personnel fields and an optional photo as one multipart form, and returns the
        /// raw reply text without checking it.
        /// </summary>
        public async Task<string> PostUpdateGenericPersonnelWithImage(GenericPersonnel m, Stream image)
        {
            var content = new MultipartFormDataContent();

            // When image is null, only the "model" part is sent. The image part always uses the
            // fixed file name test.jpg and a generic binary content type, whatever the real
            // format.
            if (image != null)
            {
                HttpContent _ImageContent = new StreamContent(image);
                _ImageContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    Name = "file",
                    FileName = "test.jpg"
                };
                _ImageContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                content.Add(_ImageContent);
            }


            // Only the fields copied below reach the server; properties set on m but not listed
            // here, such as the other-name and driver-licence fields, serialize with their default
            // values.
            var _m = new JaldaRix.Core.Model.GenericPersonnel();

            _m.GenericPersonnelId = m.GenericPersonnelId;
            _m.FirstName = m.FirstName;
            _m.MiddleName = m.MiddleName;
            _m.LastName = m.LastName;
            _m.BirthDate = m.BirthDate;
            _m.Email = m.Email;
            _m.CellPhone = m.CellPhone;
            _m.Address = m.Address;
            _m.City = m.City;
            _m.State = m.State;
            _m.ZipCode = m.ZipCode;
            _m.GenericPersonnelPositionId = m.GenericPersonnelPositionId;
            _m.IsSubjectToCriminalRecordCheck = m.IsSubjectToCriminalRecordCheck;
            _m.SSSNo = m.SSSNo;
            _m.Tin = m.Tin;
            _m.DriversLicenseNo = m.DriversLicenseNo;
            _m.OtherIdNo = m.OtherIdNo;
            _m.PhysicalExamDate = m.PhysicalExamDate;
            _m.TBTestDate = m.TBTestDate;
            _m.UpdatedById = m.UpdatedById;
           
            // The model travels as a file-like part named "model", serialized to UTF-8 JSON bytes
            // in memory. It is added after the image, so when both exist the file part comes first
            // in the body.
            HttpContent _JsonContent = new StreamContent(new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(_m))));
            _JsonContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = "model",
                FileName = "Personnel"
            };
            _JsonContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            content.Add(_JsonContent);

            CryptoEngine engine = new CryptoEngine();
            // This update and the document calls below post to FacilityPersonnel endpoints, not
            // GenericPersonnel ones.
            var url = $"api/FacilityPersonnel/PostUpdateGenericPersonnelWithImage/";

            var response = await RestClient.GetClientInstance().PostAsync(url, content);

            return await response.Content.ReadAsStringAsync();


        }

        /// <summary>
        /// JSON-body version of the update without an image; it copies the same field subset as
        /// PostUpdateGenericPersonnelWithImage.
        /// </summary>
        public async Task<string> PostUpdateGenericPersonnel(GenericPersonnel m)
        {
            var personnel = new JaldaRix.Core.Model.GenericPersonnel();

            personnel.GenericPersonnelId = m.GenericPersonnelId;
            personnel.FirstName = m.FirstName;
            personnel.MiddleName = m.MiddleName;
            personnel.LastName = m.LastName;
            personnel.BirthDate = m.BirthDate;
            personnel.Email = m.Email;
            personnel.CellPhone = m.CellPhone;
            personnel.Address = m.Address;
            personnel.City = m.City;
            personnel.State = m.State;
            personnel.ZipCode = m.ZipCode;
            personnel.GenericPersonnelPositionId = m.GenericPersonnelPositionId;
            personnel.IsSubjectToCriminalRecordCheck = m.IsSubjectToCriminalRecordCheck;
            personnel.SSSNo = m.SSSNo;
            personnel.Tin = m.Tin;
            personnel.DriversLicenseNo = m.DriversLicenseNo;
            personnel.OtherIdNo = m.OtherIdNo;
            personnel.PhysicalExamDate = m.PhysicalExamDate;
            personnel.TBTestDate = m.TBTestDate;
            personnel.UpdatedById = m.UpdatedById;

            var content = new StringContent(JsonConvert.SerializeObject(personnel), Encoding.UTF8, "application/json");

            var url = $"api/FacilityPersonnel/PostUpdateGenericPersonnel/";
            var response = await RestClient.GetClientInstance().PostAsync(url, content);

            var jsonString = await response.Content.ReadAsStringAsync();
            // The reply is expected to be a JSON string literal, and its unquoted value is
            // returned as is, with no error test.
            return JsonConvert.DeserializeObject<String>(jsonString);

        }

        /// <summary>
        /// Sends only the other-name and driver-licence fields plus GenericPersonnelId and
        /// UpdatedById; everything else, names included, goes out as default values.
        /// </summary>
        public async Task<string> PostUpdateGenericPersonnelOtherInfo(GenericPersonnel m)
        {
            var personnel = new JaldaRix.Core.Model.GenericPersonnel();
            personnel.GenericPersonnelId = m.GenericPersonnelId;
            personnel.IsEmployedUnderhDifferentName = m.IsEmployedUnderhDifferentName;
            personnel.HasValidCaliforniaDriverLicense = m.HasValidCaliforniaDriverLicense;
            personnel.IsDriverLicenseRevoked = m.IsDriverLicenseRevoked;
            personnel.EmployedUnderDifferentNames = m.EmployedUnderDifferentNames;
            personnel.CDLNo = m.CDLNo;
            personnel.DriverLicenseRevokedReason = m.DriverLicenseRevokedReason;
            personnel.UpdatedById = m.UpdatedById;
       
            var content = new StringContent(JsonConvert.SerializeObject(personnel), Encoding.UTF8, "application/json");

            var url = $"api/FacilityPersonnel/PostUpdateGenericPersonnelOther/";
            var response = await RestClient.GetClientInstance().PostAsync(url, content);

            var jsonString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<String>(jsonString);

        }

        //Documentation Checklist
        public async Task<List<GenericPersonnelDocument>> GetAllRequiredDocByPersonnelId(int personnelId)
        {
            // The try turns both network failures and parse failures into null. Because
            // deserialization runs before the "error" test, an error body that is not a JSON array
            // throws and lands in the catch.
            try
            {
                HttpResponseMessage response = new HttpResponseMessage();

                response = await RestClient.GetClientInstance().GetAsync($"api/FacilityPersonnel/GetAllRequiredDocByPersonnelId/{personnelId.ToString()}");

                var jsonString = await response.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<List<GenericPersonnelDocument>>(jsonString);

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
        /// Uploads one document file for a personnel record; the three ids go in the URL path and
        /// the form carries only the file.
        /// </summary>
        public async Task<string> PostRequiredDoc(int genericPersonnelId, int genericPersonnelDocumentNameId, int userId, string fileName, Stream fileStream)
        {
            var content = new MultipartFormDataContent();


            // FileInfo is used only to strip the directories from fileName, so "scans/tb.pdf"
            // gives "tb.pdf". It is built before the null check on fileStream, so fileName must be
            // a non-empty path even when no stream is sent.
            FileInfo fileInfo = new FileInfo(fileName);

            // With a null stream, the request still goes out as an empty multipart form.
            if (fileStream != null)
            {
                HttpContent _ImageContent = new StreamContent(fileStream);
                _ImageContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    Name = "file",
                    FileName = fileInfo.Name
                };
                _ImageContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                content.Add(_ImageContent);
            }

            
            var url = $"api/FacilityPersonnel/PostRequiredDoc/{genericPersonnelId.ToString()}/{genericPersonnelDocumentNameId.ToString()}/{userId.ToString()}";
            var response = await RestClient.GetClientInstance().PostAsync(url, content);
            // Returns the raw reply text unparsed, so callers must read any error text themselves.
            return await response.Content.ReadAsStringAsync();

        }

        /// <summary>
        /// Returns the decoded JSON string from the server, or null when the body contains "error".
        /// </summary>
        public async Task<string> GetDownloadUploadedRequiredDoc(int genericPersonnelDocumentId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityPersonnel/GetDownloadUploadedRequiredDoc/{genericPersonnelDocumentId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();


            if (jsonString.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<string>(jsonString);
        }


        /// <summary>
        /// Decides failure by HTTP status instead of body text: a non-success status returns null,
        /// and otherwise the body is decoded as a JSON string.
        /// </summary>
        public async Task<string> GetDownloadDocusign(int genericPersonnelDocumentId, int userId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            var result = "";
            

      

         

            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityPersonnel/GetDownloadDocusign/{genericPersonnelDocumentId.ToString()}/{userId.ToString()}");


            string url = await response.Content.ReadAsStringAsync();



            if (!response.IsSuccessStatusCode)
            {
                return null;
            }
            result = JsonConvert.DeserializeObject<string>(url);


            return result;



        }


        /// <summary>
        /// Despite the Post prefix, this issues a GET. It returns the raw body when that body
        /// contains "error" and an empty string otherwise, so callers test for "" to detect
        /// success.
        /// </summary>
        public async Task<string> PostRemoveUploadedFile(int genericPersonnelDocumentId, int userId)
        {
            HttpResponseMessage response = new HttpResponseMessage();
            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityPersonnel/GetRemoveUploadedFile/{genericPersonnelDocumentId.ToString()}/{userId.ToString()}");

            var jsonString = await response.Content.ReadAsStringAsync();


            if (jsonString.Contains("error"))
            {
                return jsonString;
            }
            var result = JsonConvert.DeserializeObject<String>(jsonString);
            return "";
        }


        /// <summary>
        /// Has three outcomes: a failing status returns the raw body so the caller sees the
        /// server's text, a successful body containing "error" returns null, and anything else is
        /// decoded as a JSON string.
        /// </summary>
        public async Task<string> SendDocuSign(int genericPersonnelDocumentId, int genericPersonnelDocumentNameId, int genericPersonnelId, int userId)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            response = await RestClient.GetClientInstance().GetAsync($"api/FacilityPersonnel/GetSendDocuSign/{genericPersonnelDocumentId.ToString()}/{genericPersonnelDocumentNameId.ToString()}/{genericPersonnelId.ToString()}/{userId.ToString()}");

            if (!response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }


            var jsonString = await response.Content.ReadAsStringAsync();

            if (jsonString.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<string>(jsonString);
        }

    }

}
