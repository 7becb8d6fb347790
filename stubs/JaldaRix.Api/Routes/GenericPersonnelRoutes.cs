// Stand-in for the JaldaRix backend (not the real one): api/GenericPersonnel (specialists, and the signed-in user as a person).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;

namespace JaldaRix.Api.Routes
{
    public static class GenericPersonnelRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/GenericPersonnel");
            Person OfUser(int userId) => store.PersonOfUser(userId) is { } p ? Display.Person(store, p) : null;

            api.GetList("GetAllSpecialistByFacility/{facilityId}", (int facilityId) => Reply.Json(store.People
                .Where(p => p.Kind == Person.Specialist && (p.FacilityId == 0 || p.FacilityId == facilityId))
                .OrderBy(p => p.LastName).Select(p => Display.Person(store, p))));

            api.GetList("GetAllCaregiverByFacility/{facilityId}", (int facilityId) => Reply.Json(store.Staff
                .Where(s => s.FacilityId == facilityId).Select(s => Display.Person(store, store.Person(s.GenericPersonnelId)))
                .Where(p => p.Position.Contains("Caregiver") || p.Position.Contains("Habilitation")).OrderBy(p => p.LastName)));

            // A bare number: the user's GenericPersonnelId.
            api.GetObject("GetPersonnelIdByUserId/{userId}", (int userId) =>
                OfUser(userId) is { } p ? Reply.Number(p.GenericPersonnelId) : Reply.ErrorObject("user not found"));

            api.GetObject("GetCaregiverDetails/{userId}", (int userId) => OfUser(userId) is { } p ? Reply.Json(p) : Reply.Null);

            api.GetObject("GetPersonnelByUserId/{userId}", (int userId) => OfUser(userId) is { } p ? Reply.Json(p) : Reply.Null);

            api.GetList("GetCaregiverByUserId/{userId}", (int userId) => OfUser(userId) is { } p ? Reply.Json(new[] { p }) : Reply.Null);
        }
    }
}
