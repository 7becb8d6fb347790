// Stand-in for the JaldaRix backend (not the real one): api/FacilityPersonnelHealthScreening (a staff member's health screenings).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class FacilityPersonnelHealthScreeningRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/FacilityPersonnelHealthScreening");
            const string id = nameof(FacilityPersonnelHealthScreening.FacilityPersonnelHealthScreeningId);

            // personnelId is a FacilityPersonnelId.
            api.GetList("GetAllByPersonnelId/{page}/{pageSize}/{personnelId}", (int page, int pageSize, int personnelId) =>
                Reply.Json(Paging.Page(store.HealthScreenings.Where(h => h.FacilityPersonnelId == personnelId)
                    .OrderByDescending(h => h.CreatedDate).Select(h => Describe(store, h)), page, pageSize)));

            // The page shows the reply: "" on success.
            api.PostText("Save", async (HttpRequest request) =>
            {
                var screening = await Body.Read<FacilityPersonnelHealthScreening>(request);
                if (store.StaffRow(screening.FacilityPersonnelId) == null)
                {
                    return Reply.Error("personnel not found");
                }
                var old = store.Find(store.HealthScreenings, screening.FacilityPersonnelHealthScreeningId, id);
                screening.CreatedDate = old?.CreatedDate ?? DateTime.Now;
                screening.CreatedById = old?.CreatedById ?? screening.UpdatedById;
                screening.UpdatedDate = DateTime.Now;
                screening.GenericPersonnelPhysician = null;
                return store.Save(store.HealthScreenings, screening, id) ? Reply.Ok : Reply.Error("health screening not found");
            });

            api.GetText("GetDelete/{screeningId}/{updatedById}", (int screeningId, int updatedById) =>
                store.Remove(store.HealthScreenings, screeningId, id) ? Reply.Ok : Reply.Error("health screening not found"));

            api.GetText("GetDownload/{screeningId}", (int screeningId) =>
            {
                var h = store.Find(store.HealthScreenings, screeningId, id);
                if (h == null)
                {
                    return Reply.Error("health screening not found");
                }
                Describe(store, h);
                return Reply.Json(store.AddPdf("healthscreening-" + screeningId, "Health Screening Report", new[]
                {
                    "Personnel: " + h.PersonnelName, "Date: " + h.StrCreatedDate,
                    "Physician: " + Store.FullName(store.Person(h.GenericPersonnelPhysicianId ?? 0)),
                    "TB test: " + h.PersonnelTBTestDate + " " + h.IsTBPositiveEntry, "Action taken: " + h.ActionTakenTBTest,
                    "General health: " + h.EvaluationOfGeneralHealth, "Ability to perform work: " + h.EvaluationOfAbilityToPerformWork,
                    "Health condition: " + h.HealthCondition, "Persons served: " + h.TypeOfPersonsServed
                }));
            });
        }

        private static FacilityPersonnelHealthScreening Describe(Store store, FacilityPersonnelHealthScreening h)
        {
            h.PersonnelName = Store.FullName(store.Person(store.StaffRow(h.FacilityPersonnelId)?.GenericPersonnelId ?? 0));
            h.StrCreatedDate = Dates.Day(h.CreatedDate);
            h.PersonnelTBTestDate = Dates.Day(h.DateOfTBTest);
            h.IsTBPositiveEntry = h.IsTBPositive ? "Positive" : "Negative";
            var served = new Dictionary<string, bool>
            {
                ["Infants"] = h.IsInfants, ["Children"] = h.IsChildren, ["Adults"] = h.IsAdults, ["Elderly"] = h.IsElderly,
                ["Developmentally disabled"] = h.IsDevelopmentallyDisabled, ["Mentally disordered"] = h.IsMentallyDisordered,
                ["Physically handicapped"] = h.IsPhysicallyHandicapped, ["Drug/alcohol addiction"] = h.IsDrugAlcoholAddiction,
                ["Others"] = h.IsOthers
            };
            h.TypeOfPersonsServed = string.Join(", ", served.Where(s => s.Value).Select(s => s.Key));
            return h;
        }
    }
}
