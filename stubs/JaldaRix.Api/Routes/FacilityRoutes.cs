// Stand-in for the JaldaRix backend (not the real one): api/Facility (a user's facilities and the lookups).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;

namespace JaldaRix.Api.Routes
{
    public static class FacilityRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/Facility");

            api.GetList("GetAllByUser/{userId}", (int userId) =>
            {
                var account = store.Account(userId);
                return account == null
                    ? Reply.Null
                    : Reply.Json(store.Facilities.Where(f => account.FacilityIds.Contains(f.FacilityId)).OrderBy(f => f.FacilityName));
            });

            api.GetList("GetAllRooms/{facilityId}", (int facilityId) =>
                Reply.Json(store.Rooms.Where(r => r.FacilityId == facilityId).OrderBy(r => r.RoomNo)));

            api.GetList("GetAllPhysician", () =>
                Reply.Json(store.People.Where(p => p.Kind == Person.Physician).Select(p => Display.Person(store, p)).OrderBy(p => p.LastName)));

            api.GetList("GetAllStates", () => Reply.Json(store.States.OrderBy(s => s.LongName)));

            api.GetText("SetDefaultFacility/{facilityId}/{userId}", (int facilityId, int userId) =>
            {
                var account = store.Account(userId);
                if (account == null || !account.FacilityIds.Contains(facilityId))
                {
                    return Reply.Error("facility not open to this user");
                }
                account.CurrentFacilityId = facilityId;
                return Reply.Ok;
            });
        }
    }
}
