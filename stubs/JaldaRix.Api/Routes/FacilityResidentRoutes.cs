// Stand-in for the JaldaRix backend (not the real one): api/FacilityResident (profiles by section, lists, reports, documents).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class FacilityResidentRoutes
    {
        // Each PostUpdateResident{section} route changes only the fields its repository method sends.
        private static readonly Dictionary<string, string[]> _sections = new Dictionary<string, string[]>
        {
            ["Profile"] = new[]
            {
                "FirstName", "MiddleName", "LastName", "MaritalStatus", "BirthDate", "IsMale", "SSSNo", "Height", "Weight", "AddressForwarding",
                "Race", "Language", "Religion", "IsPoaSwitch", "IsDoNotContact", "IsALW", "CINNo", "TierLevel", "CareCoordinatingAgency",
                "FacilityResidentPharmacyListId", "UpdatedById"
            },
            ["Facility"] = new[] { "FacilityRoomId", "AdmittedDate", "LeftDate", "UpdatedById" },
            ["Billing"] = new[]
            {
                "MonthlyRate", "DailyRateThisMonth", "IsPrivatePayment", "IsLongTermCareInsurance", "IsMedicalBilling", "MedicareNumber",
                "UpdatedById"
            },
            ["Medical"] = new[]
            {
                "IsAmbulatory", "AmbulatoryStatus", "IsBedRidden", "PrimaryDiagnosis", "SecondaryDiagnosis", "MedicalRecordNo",
                "BloodPressure", "GenericPersonnelPhysicianId", "HealthRemarks", "PhysicalDisablityRemarks", "MentalConditionRemarks",
                "SocialActivityRemarks", "HealthHistory", "UpdatedById"
            },
            ["PiorAddress"] = new[]
            {
                "Address", "State", "City", "ZipCode", "Apt", "ReasonForLeavingFacility", "AddressPriorToAdmission", "UpdatedById"
            },
            ["Others"] = new[]
            {
                "IsChild", "ChildNearestRelativeName", "ChildNearestRelativePhoneNo", "ChildNearestRelativeRelationship",
                "ParentsNameAndAddress", "ParentsTelNo", "ChildCourtStatus", "VisitationRestrictions", "IsMakeReceiveCalls",
                "MakeReceiveCallsRestriction", "UpdatedById"
            },
            ["Contact1"] = new[]
            {
                "IsBillSwitch", "Contact1Name", "Contact1Address", "Contact1City", "Contact1ZipCode", "Contact1State", "Contact1Email",
                "Contact1Phone", "Contact1CellPhone", "Contact1Relationship", "UpdatedById"
            },
            ["Contact2"] = new[]
            {
                "IsBillSwitchContact2", "Contact2Name", "Contact2Address", "Contact2City", "Contact2ZipCode", "Contact2State",
                "Contact2Email", "Contact2Phone", "Contact2CellPhone", "Contact2Relationship", "UpdatedById"
            },
            ["Insurance"] = new[]
            {
                "Insurance1Name", "Insurance1No", "Insurance2Name", "Insurance2No", "GuarantorName", "GuarantorAddress", "PhysicianName",
                "PhysicianAddress", "PhysicianPhone", "UpdatedById"
            }
        };

        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/FacilityResident");

            // The reply is the new id.
            api.PostText("PostAddResidentProfile", async (HttpRequest request) =>
            {
                var body = await Body.Read<FacilityResident>(request);
                if (store.Facility(body.FacilityId) == null)
                {
                    return Reply.Error("unknown facility");
                }
                var resident = new FacilityResident { FacilityResidentId = store.NextId(), FacilityId = body.FacilityId, Address = body.Address };
                Fields.Copy(body, resident, _sections["Profile"]);
                resident.MaritalStatus ??= "";
                store.Residents.Add(resident);
                return Reply.Json(resident.FacilityResidentId.ToString());
            });

            foreach (var section in _sections)
            {
                api.PostText("PostUpdateResident" + section.Key, async (HttpRequest request) =>
                {
                    var body = await Body.Read<FacilityResident>(request);
                    var resident = store.Resident(body.FacilityResidentId);
                    if (resident == null)
                    {
                        return Reply.Error("resident not found");
                    }
                    Fields.Copy(body, resident, section.Value);
                    return Reply.Ok;
                });
            }

            api.PostText("PostUpdateResidentProfileWithImage", (HttpRequest request) =>
                PhotoUpdate.Apply<FacilityResident>(store, request, body => store.Resident(body.FacilityResidentId), _sections["Profile"]));

            IResult Residents(int facilityId, bool activeOnly) => Reply.Json(store.Residents
                .Where(r => r.FacilityId == facilityId && (!activeOnly || store.IsActive(r)))
                .OrderBy(r => r.LastName).ThenBy(r => r.FirstName)
                .Select(r => Display.Resident(store, r)));
            api.GetList("GetAllFacilityResidentByFacilityId/{facilityId}/{userId}", (int facilityId, int userId) => Residents(facilityId, false));
            api.GetList("GetAllFacilityResidentByFacilityId/{facilityId}", (int facilityId) => Residents(facilityId, false));
            api.GetList("GetAllActiveResidentsByFacilityId/{facilityId}/{userId}", (int facilityId, int userId) => Residents(facilityId, true));
            api.GetList("GetAllActiveResidentsByFacilityId/{facilityId}", (int facilityId) => Residents(facilityId, true));

            api.GetObject("GetResidentByResidentId/{residentId}", (int residentId) =>
                store.Resident(residentId) is { } r ? Reply.Json(Display.Resident(store, r)) : Reply.Null);

            api.GetList("GetAllPharma", () => Reply.Json(store.Pharmacies.OrderBy(p => p.PharmacyName)));

            api.GetText("GetDownloadFacesheet/{residentId}", (int residentId) =>
                Report(store, residentId, "facesheet", "Face Sheet", r => new[]
                {
                    "Sex: " + r.Sex, "Marital status: " + r.MaritalStatus, "Room: " + (r.FacilityRoom?.RoomNo ?? "N/A"),
                    "Address: " + r.Address, "Language: " + r.Language, "Religion: " + r.Religion,
                    "Primary diagnosis: " + r.PrimaryDiagnosis, "Physician: " + r.Physician,
                    "Contact 1: " + r.Contact1Name + " " + r.Contact1Phone, "Contact 2: " + r.Contact2Name + " " + r.Contact2Phone,
                    "Insurance: " + r.Insurance1Name + " " + r.Insurance1No
                }));

            api.GetText("GetDownloadEmergency/{residentId}/{facilityId}", (int residentId, int facilityId) =>
                Report(store, residentId, "emergency", "Emergency and Medicines", r => new[]
                {
                    "Facility: " + store.Facility(facilityId)?.FacilityName, "Physician: " + r.Physician,
                    "Pharmacy: " + store.Pharmacies.Find(p => p.FacilityResidentPharmacyListId == r.FacilityResidentPharmacyListId)?.PharmacyName,
                    "Primary diagnosis: " + r.PrimaryDiagnosis, "Secondary diagnosis: " + r.SecondaryDiagnosis,
                    "Blood pressure: " + r.BloodPressure, "Health history: " + r.HealthHistory,
                    "Emergency contact: " + r.Contact1Name + " " + r.Contact1Phone
                }));

            // The dates come encrypted, as "1/31/2024 12:00 AM".
            api.GetText("GetDownloadADL/{residentId}/{from}/{to}/{facilityId}", (int residentId, string from, string to, int facilityId) =>
                Range(from, to) is var (start, end)
                    ? Report(store, residentId, "adl", $"Activities of Daily Living {Dates.Day(start)} - {Dates.Day(end)}", r => store.AdlDone
                        .Where(d => d.TimeDone >= start && d.TimeDone <= end).OrderBy(d => d.TimeDone)
                        .Select(d => ActivityLogRoutes.Entry(store, store.Adls.Find(a => a.ActivityLogId == d.ActivityLogId), d))
                        .Where(e => e.FacilityResidentId == residentId)
                        .Select(e => $"{e.StrUpdatedDate}  {e.FullActivityName}: {e.Comments} ({e.UpdateRemarks}) by {e.StrUpdatedByUser}"))
                    : Reply.Error("bad date range"));

            api.GetText("GetDownloadProgressNote/{residentId}/{from}/{to}/{facilityId}", (int residentId, string from, string to, int facilityId) =>
                Range(from, to) is var (start, end)
                    ? Report(store, residentId, "progressnotes", $"Progress Notes {Dates.Day(start)} - {Dates.Day(end)}", r => store.Notes
                        .Where(n => n.FacilityResidentId == residentId && n.Date >= start && n.Date <= end).OrderBy(n => n.Date)
                        .Select(n => ProgressNoteRoutes.Describe(store, n)).Select(n => $"{n.ProgressNoteDate}  {n.EnteredBy}: {n.Description}"))
                    : Reply.Error("bad date range"));

            RequiredDocuments.Map(api, store, false, "GetAllRequiredDocByResidentId");
        }

        private static (DateTime, DateTime)? Range(string from, string to) =>
            Dates.Parse(QueryCipher.Decrypt(from)) is { } start && Dates.Parse(QueryCipher.Decrypt(to)) is { } end ? (start, end) : null;

        private static IResult Report(Store store, int residentId, string name, string title, Func<FacilityResident, IEnumerable<string>> lines)
        {
            var resident = store.Resident(residentId);
            if (resident == null)
            {
                return Reply.Error("resident not found");
            }
            Display.Resident(store, resident);
            var header = new[] { "Resident: " + resident.FullName, "Born: " + resident.StrBirthDate, "Admitted: " + resident.StrAdmittedDate, "" };
            return Reply.Json(store.AddPdf($"{name}-{residentId}", title, header.Concat(lines(resident))));
        }
    }
}
