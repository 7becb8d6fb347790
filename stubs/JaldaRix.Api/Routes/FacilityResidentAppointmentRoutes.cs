// Stand-in for the JaldaRix backend (not the real one): api/FacilityResidentAppointment (residents' appointments with specialists).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class FacilityResidentAppointmentRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/FacilityResidentAppointment");

            api.GetList("GetAllByFacilityId/{page}/{pageSize}/{facilityId}/{isToday}", (int page, int pageSize, int facilityId, bool isToday) =>
                Reply.Json(Paging.Page(store.Appointments
                    .Where(a => store.Resident(a.FacilityResidentId)?.FacilityId == facilityId && (!isToday || a.AppointmentDate.Date == DateTime.Today))
                    .OrderBy(a => a.AppointmentDate)
                    .Select(a => Describe(store, a)), page, pageSize)));

            api.PostText("Save", async (HttpRequest request) =>
            {
                var appointment = await Body.Read<FacilityResidentAppointment>(request);
                if (store.Resident(appointment.FacilityResidentId) == null || store.Person(appointment.GenericPersonnelId)?.Kind != Person.Specialist)
                {
                    return Reply.Error("resident and specialist are required");
                }
                if (appointment.FacilityResidentAppointmentId == 0)
                {
                    appointment.CreatedById = appointment.UpdatedById;
                    appointment.CreatedDate = DateTime.Now;
                }
                appointment.UpdatedDate = DateTime.Now;
                appointment.FacilityResident = null;
                appointment.GenericPersonnel = null;
                return store.Save(store.Appointments, appointment, nameof(FacilityResidentAppointment.FacilityResidentAppointmentId))
                    ? Reply.Ok
                    : Reply.Error("appointment not found");
            });

            api.GetText("GetDelete/{id}/{updatedById}", (int id, int updatedById) =>
                store.Remove(store.Appointments, id, nameof(FacilityResidentAppointment.FacilityResidentAppointmentId))
                    ? Reply.Ok
                    : Reply.Error("appointment not found"));
        }

        private static FacilityResidentAppointment Describe(Store store, FacilityResidentAppointment a)
        {
            a.StrAppointmentDate = Dates.DayTime(a.AppointmentDate);
            a.AppointmentTime = a.AppointmentDate.TimeOfDay;
            a.ResidentName = Store.FullName(store.Resident(a.FacilityResidentId));
            a.Specialist = Store.FullName(store.Person(a.GenericPersonnelId));
            a.IsToday = a.AppointmentDate.Date == DateTime.Today;
            return a;
        }
    }
}
