// Stand-in for the JaldaRix backend (not the real one): api/FacilityActivity (the facility's daily programme).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;

namespace JaldaRix.Api.Routes
{
    public static class FacilityActivityRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/FacilityActivity");

            // day: (int)DayOfWeek + 1, Sunday = 1.
            api.GetList("GetAllByFacility/{facilityId}/{day}", (int facilityId, int day) => Reply.Json(store.DailyActivities
                .Where(a => a.FacilityId == facilityId && (day - 1) switch
                {
                    0 => a.IsSunday,
                    1 => a.IsMonday,
                    2 => a.IsTuesday,
                    3 => a.IsWednesday,
                    4 => a.IsThursday,
                    5 => a.IsFriday,
                    6 => a.IsSaturday,
                    _ => false
                })
                .OrderBy(a => a.Time)
                .Select(a =>
                {
                    a.StrTime = Dates.Time(a.Time);
                    return a;
                })));
        }
    }
}
