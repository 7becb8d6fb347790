/*
 * Wraps the FacilityResident web API: each method builds a relative route from its arguments,
 * sends it through the client returned by RestClient.GetClientInstance(), and turns the response
 * body into a result. The section update methods copy only the fields of one part of a resident
 * record into a fresh FacilityResident, so each request carries that section alone. Readers signal
 * failure mostly by returning null, using several different checks: a body not starting with "[",
 * a body containing "error", a non-success status, or RestClient.IsErrorRecord. Some methods catch
 * every exception and return null, while others let exceptions reach the caller, so callers must
 * handle both outcomes.
 */
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace JaldaRix.Core.Repository
{
    /// <summary>
    /// Every call uses a relative path under api/FacilityResident, so the client from
    /// RestClient.GetClientInstance() must already have a base address; HttpClient rejects a
    /// relative request when it has none.
    /// </summary>
    public class FacilityResidentRepository : BaseRepository
    {
        public FacilityResidentRepository()
        {

        }


        /// <summary>
        /// Uploads one required document for a resident as multipart form data. The method returns
        /// the raw response body without JSON parsing, unlike most post methods here.
        /// </summary>
        public async Task<string> PostRequiredDoc(int residentId, int residentDocumentNameId, int userId, string fileName, Stream fileStream)
        {
            MultipartFormDataContent content = new MultipartFormDataContent();
            // Only the file name part is sent, so a path such as /tmp/scans/consent.pdf goes out
            // as consent.pdf. FileInfo is built before the stream check, so a null or empty
            // fileName throws even when no stream is passed.
            FileInfo fileInfo = new FileInfo(fileName);

            // With no stream, the multipart body has no parts at all, and the request is still
            // sent.
            if (fileStream != null)
            {
                HttpContent fileStreamContent = new StreamContent(fileStream);
                // StreamContent reads from the stream's current position, so a caller that has
                // already read the stream must rewind it first. The form field name is file, and
                // the reported file name is the trimmed one from above.
                fileStreamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "file", FileName = fileInfo.Name };
                // The type is always generic octet-stream, whatever the file's extension.
                fileStreamContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                content.Add(fileStreamContent);
            }

            // The path segments are the three ids in this order: resident, document name, user.
            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostRequiredDoc/{residentId}/{residentDocumentNameId}/{userId}", content);
            return await r.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Creates a resident profile by posting the profile section as JSON. Among the profile
        /// methods here, it is the only one that also sends FacilityId and Address.
        /// </summary>
        public async Task<string> PostAddResidentProfile(FacilityResident m)
        {
            // Copying into a fresh object limits the payload to these fields. Every other property
            // is serialized with the value a new FacilityResident starts with, not the caller's
            // value.
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,
                           FacilityId = m.FacilityId,
                           FirstName = m.FirstName,
                           MiddleName = m.MiddleName,
                           LastName = m.LastName,
                           MaritalStatus = m.MaritalStatus,
                           BirthDate = m.BirthDate,
                           IsMale = m.IsMale,
                           SSSNo = m.SSSNo,
                           Height = m.Height,
                           Weight = m.Weight,
                           AddressForwarding = m.AddressForwarding,
                           Address = m.Address,
                           Race = m.Race,
                           Language = m.Language,
                           Religion = m.Religion,
                           IsPoaSwitch = m.IsPoaSwitch,
                           IsDoNotContact = m.IsDoNotContact,
                           IsALW = m.IsALW,
                           CINNo = m.CINNo,
                           TierLevel = m.TierLevel,
                           CareCoordinatingAgency = m.CareCoordinatingAgency,
                           FacilityResidentPharmacyListId = m.FacilityResidentPharmacyListId,
                           UpdatedById = m.UpdatedById,
                       };
            // The JSON is sent as UTF-8 with an application/json content type, so the server
            // receives it as the request body itself.
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");


            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostAddResidentProfile/", content);
            // The body is expected to be a JSON string literal; for example, "saved" in quotes
            // comes back as saved. A body that is not a JSON string makes DeserializeObject throw,
            // and there is no catch here.
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Updates the profile section of an existing resident, with FacilityResidentId selecting
        /// the record. FacilityId and Address are not copied, so the payload carries their default
        /// values.
        /// </summary>
        public async Task<string> PostUpdateResidentProfile(FacilityResident m)
        {
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,
                           FirstName = m.FirstName,
                           MiddleName = m.MiddleName,
                           LastName = m.LastName,
                           MaritalStatus = m.MaritalStatus,
                           BirthDate = m.BirthDate,
                           IsMale = m.IsMale,
                           SSSNo = m.SSSNo,
                           Height = m.Height,
                           Weight = m.Weight,
                           AddressForwarding = m.AddressForwarding,
                           Race = m.Race,
                           Language = m.Language,
                           Religion = m.Religion,
                           IsPoaSwitch = m.IsPoaSwitch,
                           IsDoNotContact = m.IsDoNotContact,
                           IsALW = m.IsALW,
                           CINNo = m.CINNo,
                           TierLevel = m.TierLevel,
                           CareCoordinatingAgency = m.CareCoordinatingAgency,
                           FacilityResidentPharmacyListId = m.FacilityResidentPharmacyListId,
                           UpdatedById = m.UpdatedById,
                       };
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");


            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentProfile/", content);
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }


        /// <summary>
        /// Sends the same profile fields as PostUpdateResidentProfile plus an optional image in one
        /// multipart request. It returns the raw body without JSON parsing.
        /// </summary>
        public async Task<string> UpdateResidentProfileWithImage(FacilityResident m, Stream image)
        { 
            MultipartFormDataContent content = new MultipartFormDataContent();

            // Without an image, only the model part is added, and the request still goes out.
            if (image != null)
            {
                HttpContent fileStreamContent = new StreamContent(image);
                // The image part always reports the fixed file name test.jpg, whatever the image's
                // real name or format.
                fileStreamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "file", FileName = "test.jpg" };
                fileStreamContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                content.Add(fileStreamContent);
            }
           
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,
                           FirstName = m.FirstName,
                           MiddleName = m.MiddleName,
                           LastName = m.LastName,
                           MaritalStatus = m.MaritalStatus,
                           BirthDate = m.BirthDate,
                           IsMale = m.IsMale,
                           SSSNo = m.SSSNo,
                           Height = m.Height,
                           Weight = m.Weight,
                           AddressForwarding = m.AddressForwarding,
                           Race = m.Race,
                           Language = m.Language,
                           Religion = m.Religion,
                           IsPoaSwitch = m.IsPoaSwitch,
                           IsDoNotContact = m.IsDoNotContact,
                           IsALW = m.IsALW,
                           CINNo = m.CINNo,
                           TierLevel = m.TierLevel,
                           CareCoordinatingAgency = m.CareCoordinatingAgency,
                           FacilityResidentPharmacyListId = m.FacilityResidentPharmacyListId,
                           UpdatedById = m.UpdatedById,
                       };
            // The profile JSON is turned into UTF-8 bytes and added as a second form part named
            // model. It is labelled with file name FacilityResident and octet-stream type, so it
            // travels alongside the image instead of as a JSON body.
            HttpContent modelContent = new StreamContent(new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj))));
            modelContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "model", FileName = "FacilityResident" };
            modelContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            content.Add(modelContent);

            new CryptoEngine();

            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentProfileWithImage/", content);
            return await r.Content.ReadAsStringAsync();
        }


        /// <summary>
        /// Updates the placement section: room, admitted date and left date, plus the id and the
        /// updating user.
        /// </summary>
        public async Task<string> PostUpdateResidentFacility(FacilityResident m)
        {
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,
                           FacilityRoomId = m.FacilityRoomId,
                           AdmittedDate = m.AdmittedDate,
                           LeftDate = m.LeftDate,
                          
                           UpdatedById = m.UpdatedById,
                       };
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");


            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentFacility/", content);
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }


        /// <summary>
        /// Updates the billing section: monthly and daily rates, the three payment-source flags and
        /// MedicareNumber.
        /// </summary>
        public async Task<string> PostUpdateResidentBilling(FacilityResident m)
        {
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,
                           MonthlyRate = m.MonthlyRate,
                           DailyRateThisMonth = m.DailyRateThisMonth,
                           IsPrivatePayment = m.IsPrivatePayment,
                           IsLongTermCareInsurance = m.IsLongTermCareInsurance,
                           IsMedicalBilling = m.IsMedicalBilling,
                           MedicareNumber = m.MedicareNumber,
                           UpdatedById = m.UpdatedById,
                       };
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");


            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentBilling/", content);
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }


        /// <summary>
        /// Updates the medical section: ambulatory and bed-ridden state, diagnoses, record number,
        /// blood pressure, physician id, the remark fields and the health history.
        /// </summary>
        public async Task<string> PostUpdateResidentMedical(FacilityResident m)
        {
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,
                           IsAmbulatory = m.IsAmbulatory,
                           AmbulatoryStatus = m.AmbulatoryStatus,
                           IsBedRidden = m.IsBedRidden,
                           PrimaryDiagnosis = m.PrimaryDiagnosis,
                           SecondaryDiagnosis = m.SecondaryDiagnosis,
                           MedicalRecordNo = m.MedicalRecordNo,
                           BloodPressure = m.BloodPressure,
                           GenericPersonnelPhysicianId = m.GenericPersonnelPhysicianId,
                           HealthRemarks = m.HealthRemarks,
                           PhysicalDisablityRemarks = m.PhysicalDisablityRemarks,
                           MentalConditionRemarks = m.MentalConditionRemarks,
                           SocialActivityRemarks = m.SocialActivityRemarks,
                           HealthHistory = m.HealthHistory,
                           UpdatedById = m.UpdatedById,
                       };
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");


            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentMedical/", content);
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }


        /// <summary>
        /// Updates the address section, including Address, State, City, ZipCode, Apt, the reason
        /// for leaving and the address prior to admission.
        /// </summary>
        public async Task<string> PostUpdateResidentPriorAddress(FacilityResident m)
        {
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,
                           Address = m.Address,
                           State = m.State,
                           City = m.City,
                           ZipCode = m.ZipCode,
                           Apt = m.Apt,
                           ReasonForLeavingFacility = m.ReasonForLeavingFacility,
                           AddressPriorToAdmission = m.AddressPriorToAdmission,
                           UpdatedById = m.UpdatedById,
                       };
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");


            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentPiorAddress/", content);
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }


        /// <summary>
        /// Updates the child and relative details, visitation restrictions and the call permission
        /// with its restriction text.
        /// </summary>
        public async Task<string> PostUpdateResidentOthers(FacilityResident m)
        {
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,
                           IsChild = m.IsChild,
                           ChildNearestRelativeName = m.ChildNearestRelativeName,
                           ChildNearestRelativePhoneNo = m.ChildNearestRelativePhoneNo,
                           ChildNearestRelativeRelationship = m.ChildNearestRelativeRelationship,
                           ParentsNameAndAddress = m.ParentsNameAndAddress,
                           ParentsTelNo = m.ParentsTelNo,
                           ChildCourtStatus = m.ChildCourtStatus,
                           VisitationRestrictions = m.VisitationRestrictions,
                           IsMakeReceiveCalls = m.IsMakeReceiveCalls,
                           MakeReceiveCallsRestriction = m.MakeReceiveCallsRestriction,
                           UpdatedById = m.UpdatedById,
                       };
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");


            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentOthers/", content);
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }


        /// <summary>
        /// Updates the first contact, whose billing flag is IsBillSwitch. The second contact uses
        /// IsBillSwitchContact2 instead.
        /// </summary>
        public async Task<string> PostUpdateResidentContact1(FacilityResident m)
        {
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,
                       
                           IsBillSwitch = m.IsBillSwitch,
                           Contact1Name = m.Contact1Name,
                           Contact1Address = m.Contact1Address,
                           Contact1City = m.Contact1City,
                           Contact1ZipCode = m.Contact1ZipCode,
                           Contact1State = m.Contact1State,
                           Contact1Email = m.Contact1Email,
                           Contact1Phone = m.Contact1Phone,
                           Contact1CellPhone = m.Contact1CellPhone,
                           Contact1Relationship = m.Contact1Relationship,
                           UpdatedById = m.UpdatedById,
                       };
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");


            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentContact1/", content);
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }


        /// <summary>
        /// Updates the second contact with its own billing flag, IsBillSwitchContact2, leaving the
        /// first contact's fields at their defaults in the payload.
        /// </summary>
        public async Task<string> PostUpdateResidentContact2(FacilityResident m)
        {
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,

                           IsBillSwitchContact2 = m.IsBillSwitchContact2,
                           Contact2Name = m.Contact2Name,
                           Contact2Address = m.Contact2Address,
                           Contact2City = m.Contact2City,
                           Contact2ZipCode = m.Contact2ZipCode,
                           Contact2State = m.Contact2State,
                           Contact2Email = m.Contact2Email,
                           Contact2Phone = m.Contact2Phone,
                           Contact2CellPhone = m.Contact2CellPhone,
                           Contact2Relationship = m.Contact2Relationship,
                           UpdatedById = m.UpdatedById,
                       };
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");


            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentContact2/", content);
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }


        /// <summary>
        /// Updates the insurance section: two insurer names and numbers, the guarantor, and the
        /// physician's name, address and phone.
        /// </summary>
        public async Task<string> PostUpdateResidentInsurance(FacilityResident m)
        {
            FacilityResident obj =
                       new FacilityResident()
                       {
                           FacilityResidentId = m.FacilityResidentId,

                           Insurance1Name = m.Insurance1Name,
                           Insurance1No = m.Insurance1No,
                           Insurance2Name = m.Insurance2Name,
                           Insurance2No = m.Insurance2No,
                           GuarantorName = m.GuarantorName,
                           GuarantorAddress = m.GuarantorAddress,
                           PhysicianName = m.PhysicianName,
                           PhysicianAddress = m.PhysicianAddress,
                           PhysicianPhone = m.PhysicianPhone,
                           UpdatedById = m.UpdatedById,
                       };
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");

            var r = await RestClient.GetClientInstance().PostAsync($"api/FacilityResident/PostUpdateResidentInsurance/", content);
            return JsonConvert.DeserializeObject<string>(await r.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Returns a facility's residents as seen for a given user, sorted by LastName, or null on
        /// any failure, because every exception is caught.
        /// </summary>
        public async Task<List<FacilityResident>> GetAllFacilityResidentByFacilityId(int facilityId, int userId)
        {
            try
            {
                var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetAllFacilityResidentByFacilityId/{facilityId}/{userId}");
                var rs = await r.Content.ReadAsStringAsync();
                // Deserialization runs before the shape check. A body that cannot be read as a
                // list throws, and the catch returns null. A body that parses but does not start
                // with [, such as JSON null or an array with leading whitespace, is also returned
                // as null by the next check.
                List<FacilityResident> s = JsonConvert.DeserializeObject<List<FacilityResident>>(rs);
                if (!rs.StartsWith("["))
                {
                    return null;
                }

                // OrderBy keeps the server's order among equal last names and puts null last names
                // first. A null element makes this line throw, which the catch reports as null.
                return s.OrderBy(i => i.LastName).ToList();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same steps and failure handling as GetAllFacilityResidentByFacilityId, but against the
        /// GetAllActiveResidentsByFacilityId route.
        /// </summary>
        public async Task<List<FacilityResident>> GetAllActiveFacilityResidentByFacilityId(int facilityId, int userId)
        {
            try
            {
                var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetAllActiveResidentsByFacilityId/{facilityId}/{userId}");
                var rs = await r.Content.ReadAsStringAsync();
                List<FacilityResident> s = JsonConvert.DeserializeObject<List<FacilityResident>>(rs);
                if (!rs.StartsWith("["))
                {
                    return null;
                }

                return s.OrderBy(i => i.LastName).ToList();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A variant without the user id segment that returns an ObservableCollection in server
        /// order, unsorted. It has no try/catch, so network and JSON errors reach the caller, while
        /// a body not starting with [ yields null.
        /// </summary>
        public async Task<ObservableCollection<FacilityResident>> GetAllByFacilityId(int facilityId)
        {

            var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetAllFacilityResidentByFacilityId/{facilityId}");
            var rs = await r.Content.ReadAsStringAsync();

            // The shape check comes before parsing here, so a non-array body returns null instead
            // of throwing.
            if (!rs.StartsWith("["))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<ObservableCollection<FacilityResident>>(rs);

        }

        /// <summary>
        /// An active-residents counterpart of GetAllByFacilityId, with the same unsorted result and
        /// the same uncaught exceptions.
        /// </summary>
        public async Task<ObservableCollection<FacilityResident>> GetAllActiveByFacilityId(int facilityId)
        {

            var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetAllActiveResidentsByFacilityId/{facilityId}");
            var rs = await r.Content.ReadAsStringAsync();

            if (!rs.StartsWith("["))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<ObservableCollection<FacilityResident>>(rs);

        }

        /// <summary>
        /// Returns one resident, or null when RestClient.IsErrorRecord flags the response. That
        /// helper gets both the response and its body to decide. Nothing is caught, so a body that
        /// is not a resident object throws.
        /// </summary>
        public async Task<FacilityResident> GetResidentByResidentId(int residentId)
        {

            var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetResidentByResidentId/{residentId}");
            var rs = await r.Content.ReadAsStringAsync();
            if (RestClient.IsErrorRecord(r, rs))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<FacilityResident>(rs);

        }

        /// <summary>
        /// Fetches the emergency download for a resident at a facility as a string. A null result
        /// covers both a body mentioning error and any thrown exception.
        /// </summary>
        public async Task<string> GetDownloadEmergency(int residentId, int facilityId)
        {
            try
            {
                var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetDownloadEmergency/{residentId}/{facilityId}");
                var rs = await r.Content.ReadAsStringAsync();
                // The body is parsed before the error check, so an error body that is not a JSON
                // string throws and ends in the catch instead of the check.
                string s = JsonConvert.DeserializeObject<string>(rs);
                // This is a case-sensitive substring search over the raw body: error anywhere in
                // the text matches, but Error or ERROR do not.
                if (rs.Contains("error"))
                {
                    return null;
                }

                return s;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the ADL download for a date range, with the same null-on-error and
        /// null-on-exception rules as GetDownloadEmergency.
        /// </summary>
        public async Task<string> GetDownloadADL(int residentId, string datefrom, string dateTo, int facilityId)
        {
            try
            {
                CryptoEngine cryptoEngine = new CryptoEngine();
                // Both dates are replaced by EncryptQueryString output before interpolation, so
                // the path carries that output, not the caller's text. Interpolation adds no
                // escaping, so each output must be usable as a single path segment.
                datefrom = cryptoEngine.EncryptQueryString(datefrom);
                dateTo = cryptoEngine.EncryptQueryString(dateTo);
                var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetDownloadADL/{residentId}/{datefrom}/{dateTo}/{facilityId}");
                var rs = await r.Content.ReadAsStringAsync();
                string s = JsonConvert.DeserializeObject<string>(rs);
                if (rs.Contains("error"))
                {
                    return null;
                }
                return s;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the progress note download for a date range. It handles the dates and failures
        /// exactly as GetDownloadADL does.
        /// </summary>
        public async Task<string> GetDownloadProgressNote(int residentId, string datefrom, string dateTo, int facilityId)
        {
            try
            {
                CryptoEngine cryptoEngine = new CryptoEngine();
                datefrom = cryptoEngine.EncryptQueryString(datefrom);
                dateTo = cryptoEngine.EncryptQueryString(dateTo);
                var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetDownloadProgressNote/{residentId}/{datefrom}/{dateTo}/{facilityId}");
                var rs = await r.Content.ReadAsStringAsync();
                string s = JsonConvert.DeserializeObject<string>(rs);
                if (rs.Contains("error"))
                {
                    return null;
                }
                return s;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Checks for error before parsing and has no catch. A non-error body that is not a JSON
        /// string, or a failed request, throws to the caller.
        /// </summary>
        public async Task<string> GetDownloadFacesheet(int residentId)
        {
            var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetDownloadFacesheet/{residentId}");
            var rs = await r.Content.ReadAsStringAsync();
            if (rs.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<string>(rs);

        }

        /// <summary>
        /// Downloads a previously uploaded required document by its document id, following the same
        /// check-then-parse, no-catch pattern as GetDownloadFacesheet.
        /// </summary>
        public async Task<string> GetDownloadUploadedRequiredDoc(int facilityResidentDocumentId)
        {//FOR UPLOADED REQUIRED FILE
            var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetDownloadUploadedRequiredDoc/{facilityResidentDocumentId}");
            var rs = await r.Content.ReadAsStringAsync();
            if (rs.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<string>(rs);

        }

        /// <summary>
        /// Removes an uploaded required document through a GET to the GetRemoveUploadedFile route.
        /// It returns the raw body when that body contains error and an empty string otherwise, so
        /// an empty result means success.
        /// </summary>
        public async Task<string> PostRemoveUploadedFile(int facilityResidentDocumentId, int userId)
        {//FOR UPLOADED REQUIRED FILE
            var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetRemoveUploadedFile/{facilityResidentDocumentId}/{userId}");
            var rs = await r.Content.ReadAsStringAsync();
            if (rs.Contains("error"))
            {
                return rs;
            }
            // The body must still parse as a JSON string; otherwise this line throws before the
            // empty success value is returned.
            string s = JsonConvert.DeserializeObject<string>(rs);

            return string.Empty;
        }

        /// <summary>
        /// Returns null for any non-success status, and otherwise the body parsed as a JSON string.
        /// The body is read before the status is checked.
        /// </summary>
        public async Task<string> GetDownloadDocusign(int facilityResidentDocumentId, int userId)
        {//FOR UPLOADED REQUIRED FILE
            HttpResponseMessage httpResponse = new HttpResponseMessage();
            httpResponse = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetDownloadDocusign/{facilityResidentDocumentId}/{userId}");

            var rs = await httpResponse.Content.ReadAsStringAsync();
                
            if (!httpResponse.IsSuccessStatusCode)
            {
                return null;
            }
            return JsonConvert.DeserializeObject<string>(rs);

        }

        /// <summary>
        /// There are three outcomes. A non-success status returns the raw body; a successful body
        /// containing error returns null; anything else returns the parsed string. For example, a
        /// 500 with body timeout yields timeout, while a 200 whose body includes error yields null,
        /// so both null and a plain message can mean failure here.
        /// </summary>
        public async Task<string> SendDocuSign(int facilityResidentDocumentId,int facilityResidentDocNameId,int facilityResidentId, int userId)
        {//FOR UPLOADED REQUIRED FILE
            HttpResponseMessage httpResponse = new HttpResponseMessage();
            httpResponse = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetSendDocuSign/{facilityResidentDocumentId}/{facilityResidentDocNameId}/{facilityResidentId}/{userId}");

            if (!httpResponse.IsSuccessStatusCode)
            {
                return await httpResponse.Content.ReadAsStringAsync();
            }

            // This point is reached only with a success status, so the error check below applies
            // to otherwise successful replies.
            string rs = await httpResponse.Content.ReadAsStringAsync();
            if (rs.Contains("error"))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<string>(rs);

        }


        /// <summary>
        /// Lists a resident's required documents, or returns null when the body mentions error or
        /// anything throws. A JSON null body also comes back as null, because it deserializes to
        /// null.
        /// </summary>
        public async Task<List<FacilityResidentDocument>> GetAllRequiredDocByResidentId(int residentId)
        {
            try
            {
                var r = await RestClient.GetClientInstance().GetAsync($"api/FacilityResident/GetAllRequiredDocByResidentId/{residentId}");
                var rs = await r.Content.ReadAsStringAsync();
                // Parsing comes before the error check, so an error body that is not a document
                // list throws and is returned as null by the catch.
                List<FacilityResidentDocument> s = JsonConvert.DeserializeObject<List<FacilityResidentDocument>>(rs);
                if (rs.Contains("error"))
                {
                    return null;
                }

                return s;
            }
            catch (Exception)
            {
                return null;
            }
        }


    }
}
