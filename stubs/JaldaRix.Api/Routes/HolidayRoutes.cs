// Stand-in for the JaldaRix backend (not the real one): api/Holiday.
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class HolidayRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/Holiday");

            api.GetList("GetAllHoliday/{page}/{pageSize}/{facilityId}", (int page, int pageSize, int facilityId) =>
                Reply.Json(Paging.Page(store.Holidays.Where(h => h.FacilityId == facilityId).OrderBy(h => h.HolidayDate), page, pageSize)));

            api.GetObject("GetById/{holidayId}", (int holidayId) =>
                store.Find(store.Holidays, holidayId, nameof(Holiday.HolidayId)) is { } holiday ? Reply.Json(holiday) : Reply.Null);

            // The page shows the reply: "" on success.
            api.PostText("Save", async (HttpRequest request) =>
            {
                var holiday = await Body.Read<Holiday>(request);
                if (store.Facility(holiday.FacilityId) == null || string.IsNullOrWhiteSpace(holiday.Description))
                {
                    return Reply.Error("facility and description are required");
                }
                return store.Save(store.Holidays, holiday, nameof(Holiday.HolidayId)) ? Reply.Ok : Reply.Error("holiday not found");
            });

            api.GetText("Delete/{holidayId}/{updatedById}", (int holidayId, int updatedById) =>
                store.Remove(store.Holidays, holidayId, nameof(Holiday.HolidayId)) ? Reply.Ok : Reply.Error("holiday not found"));
        }
    }
}
