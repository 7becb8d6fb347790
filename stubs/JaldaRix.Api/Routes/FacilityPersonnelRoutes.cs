// Stand-in for the JaldaRix backend (not the real one): api/FacilityPersonnel (the staff of a facility, their profiles and documents).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class FacilityPersonnelRoutes
    {
        // The fields each update route sends (GenericPersonnelRepository).
        private static readonly string[] _personal =
        {
            "FirstName", "MiddleName", "LastName", "BirthDate", "Email", "CellPhone", "Address", "City", "State", "ZipCode",
            "GenericPersonnelPositionId", "IsSubjectToCriminalRecordCheck", "SSSNo", "Tin", "DriversLicenseNo", "OtherIdNo",
            "PhysicalExamDate", "TBTestDate", "UpdatedById"
        };

        private static readonly string[] _other =
        {
            "IsEmployedUnderhDifferentName", "HasValidCaliforniaDriverLicense", "IsDriverLicenseRevoked", "EmployedUnderDifferentNames",
            "CDLNo", "DriverLicenseRevokedReason", "UpdatedById"
        };

        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/FacilityPersonnel");

            api.GetList("GetAllPersonnelByFacility/{facilityId}", (int facilityId) => Reply.Json(store.Staff
                .Where(s => s.FacilityId == facilityId).Select(s => Display.Staff(store, s)).OrderBy(s => s.LastName)));

            api.GetObject("GetFacilityPersonnelFacilityInfo/{facilityPersonnelId}", (int facilityPersonnelId) =>
                store.StaffRow(facilityPersonnelId) is { } s ? Reply.Json(Display.Staff(store, s)) : Reply.Null);

            api.GetObject("GetGenericPersonnelByFacilityPersonnelId/{facilityPersonnelId}", (int facilityPersonnelId) =>
                store.Person(store.StaffRow(facilityPersonnelId)?.GenericPersonnelId ?? 0) is { } p
                    ? Reply.Json(Display.Person(store, p))
                    : Reply.ErrorObject("personnel not found"));

            api.GetList("GetAllPosition", () => Reply.Json(store.Positions));

            IResult Update(GenericPersonnel body, string[] fields)
            {
                var person = store.Person(body?.GenericPersonnelId ?? 0);
                if (person == null)
                {
                    return Reply.Error("personnel not found");
                }
                Fields.Copy<GenericPersonnel>(body, person, fields);
                return Reply.Ok;
            }
            api.PostText("PostUpdateGenericPersonnel", async (HttpRequest request) =>
                Update(await Body.Read<GenericPersonnel>(request), _personal));
            api.PostText("PostUpdateGenericPersonnelOther", async (HttpRequest request) =>
                Update(await Body.Read<GenericPersonnel>(request), _other));

            api.PostText("PostUpdateGenericPersonnelWithImage", (HttpRequest request) =>
                PhotoUpdate.Apply<GenericPersonnel>(store, request, body => store.Person(body.GenericPersonnelId), _personal));

            RequiredDocuments.Map(api, store, true, "GetAllRequiredDocByPersonnelId");
        }
    }
}
