// Stand-in for the JaldaRix backend (not the real one): api/FacilityEvent (the facility's events and its calendar).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class FacilityEventRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/FacilityEvent");
            IEnumerable<FacilityEvent> Events(int facilityId) =>
                store.Events.Where(e => e.FacilityId == facilityId).OrderBy(e => e.EventDate).Select(Describe);

            // The calendar of a "MM-dd-yyyy" range: appointments, events, holidays, leave and birthdays; never null.
            api.GetList("GetAllEventsOnChange/{userId}/{facilityId}/{start}/{end}", (int userId, int facilityId, string start, string end) =>
            {
                var items = new List<FacilityEvent>();
                if (Dates.Parse(start) is not { } from || Dates.Parse(end) is not { } to)
                {
                    return Reply.Json(items);
                }
                var last = to.Date.AddDays(1);
                bool In(DateTime day) => day >= from.Date && day < last;
                FacilityEvent Item(string type, DateTime startDate, DateTime endDate, string description) =>
                    new FacilityEvent { FacilityId = facilityId, Type = type, Start = startDate, End = endDate, EventDate = startDate, Description = description };

                var residents = store.Residents.Where(r => r.FacilityId == facilityId).ToList();
                items.AddRange(store.Appointments.Where(a => In(a.AppointmentDate)).Join(residents, a => a.FacilityResidentId, r => r.FacilityResidentId,
                    (a, r) => Item("Appointment", a.AppointmentDate, a.AppointmentDate,
                        $"{Store.FullName(r)} with {Store.FullName(store.Person(a.GenericPersonnelId))}")));
                items.AddRange(Events(facilityId).Where(e => e.Start < last && e.End >= from.Date));
                items.AddRange(store.Holidays.Where(h => h.FacilityId == facilityId && In(h.HolidayDate))
                    .Select(h => Item("Holiday", h.HolidayDate.Date, h.HolidayDate.Date, h.Description)));
                items.AddRange(store.Leaves.Where(l => l.FacilityId == facilityId && l.Start < last && l.End >= from.Date)
                    .Select(l => Item("Leave", l.Start, l.End, l.Description)));
                foreach (var r in residents.Where(store.IsActive))
                {
                    for (var year = from.Year; year <= to.Year; year++)
                    {
                        var birthday = r.BirthDate.Date.AddYears(year - r.BirthDate.Year);
                        if (In(birthday))
                        {
                            items.Add(Item("Bday", birthday, birthday, $"Birthday of {Store.FullName(r)}"));
                        }
                    }
                }
                return Reply.Json(items.OrderBy(i => i.Start));
            });

            api.GetList("GetAllEvents/{userId}/{facilityId}", (int userId, int facilityId) => Reply.Json(Events(facilityId)));

            api.GetList("GetAllByFacilityId/{page}/{pageSize}/{facilityId}/{isToday}", (int page, int pageSize, int facilityId, bool isToday) =>
                Reply.Json(Paging.Page(Events(facilityId).Where(e => !isToday || e.IsToday), page, pageSize)));

            api.PostText("Save", async (HttpRequest request) =>
            {
                var item = await Body.Read<FacilityEvent>(request);
                if (store.Facility(item.FacilityId) == null || string.IsNullOrWhiteSpace(item.Description))
                {
                    return Reply.Error("facility and description are required");
                }
                if (item.FacilityEventId == 0)
                {
                    item.CreatedById = item.UpdatedById;
                    item.CreatedDate = DateTime.Now;
                }
                item.UpdatedDate = DateTime.Now;
                return store.Save(store.Events, item, nameof(FacilityEvent.FacilityEventId)) ? Reply.Ok : Reply.Error("event not found");
            });

            api.GetText("GetDelete/{id}/{updatedById}", (int id, int updatedById) =>
                store.Remove(store.Events, id, nameof(FacilityEvent.FacilityEventId)) ? Reply.Ok : Reply.Error("event not found"));
        }

        private static FacilityEvent Describe(FacilityEvent e)
        {
            e.Type = "Event";
            e.Start = e.EventDate;
            e.End = e.EventDateTo ?? e.EventDate;
            e.Subject ??= e.Description;
            e.StrEventDate = e.IsAllDay ? Dates.Day(e.Start) : Dates.DayTime(e.Start);
            e.StrEventDateTo = e.IsAllDay ? Dates.Day(e.End) : Dates.DayTime(e.End);
            e.StrIsAllDay = e.IsAllDay ? "Yes" : "No";
            e.IsToday = e.Start.Date <= DateTime.Today && e.End.Date >= DateTime.Today;
            return e;
        }
    }
}
