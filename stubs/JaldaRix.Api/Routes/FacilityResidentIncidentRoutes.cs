// Stand-in for the JaldaRix backend (not the real one): api/FacilityResidentIncident (incident reports and the residents involved).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class FacilityResidentIncidentRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/FacilityResidentIncident");
            FacilityResidentIncident Find(int id) => store.Find(store.Incidents, id, nameof(FacilityResidentIncident.FacilityResidentIncidentId));

            api.GetList("GetAllByFacility/{facilityId}", (int facilityId) =>
                Reply.Json(store.Incidents.Where(i => i.FacilityId == facilityId).OrderByDescending(i => i.UpdatedDate)));

            api.GetObject("GetById/{id}", (int id) => Find(id) is { } incident ? Reply.Json(incident) : Reply.Null);

            // Adds or updates the report and links the residents in FacilityResidentIds.
            api.PostText("SaveIncident", async (HttpRequest request) =>
            {
                var incident = await Body.Read<FacilityResidentIncident>(request);
                if (store.Facility(incident.FacilityId) == null)
                {
                    return Reply.Error("facility not found");
                }
                Stamps.Apply(store, incident, Find(incident.FacilityResidentIncidentId), incident.UpdatedById);
                incident.FacilityResidentIds = (incident.FacilityResidentIds ?? new List<int>()).Where(id => store.Resident(id) != null).ToList();
                incident.GenericPersonnelPhysician = null;
                return store.Save(store.Incidents, incident, nameof(FacilityResidentIncident.FacilityResidentIncidentId))
                    ? Reply.Ok
                    : Reply.Error("incident not found");
            });

            api.GetText("Delete/{id}/{updatedById}", (int id, int updatedById) =>
                store.Remove(store.Incidents, id, nameof(FacilityResidentIncident.FacilityResidentIncidentId)) ? Reply.Ok : Reply.Error("incident not found"));

            api.GetText("GetDownload/{id}", (int id) =>
            {
                var i = Find(id);
                if (i == null)
                {
                    return Reply.Error("incident not found");
                }
                return Reply.Json(store.AddPdf("incident-" + id, "Unusual Incident Report", new[]
                {
                    "Facility: " + store.Facility(i.FacilityId)?.FacilityName,
                    "Residents: " + string.Join(", ", i.FacilityResidentIds.Select(r => Store.FullName(store.Resident(r)))),
                    "Short description: " + i.ShortDescription, "Event: " + i.DescribeEvent, "Observed by: " + i.PersonsObserverTheIncident,
                    "Immediate action taken: " + i.ImmediateActionTaken, "Medical treatment: " + i.MedicalTreatmentNature,
                    "Physician: " + Store.FullName(store.Person(i.GenericPersonnelPhysicianId ?? 0)),
                    "Submitted by: " + i.SubmittedBy + " " + Dates.Day(i.SubmittedDate), "Reviewed by: " + i.ReviewedBy + " " + Dates.Day(i.ReviewedDate),
                    "Created: " + i.StrCreatedByUser + " " + i.StrCreatedDate, "Updated: " + i.StrUpdatedByUser + " " + i.StrUpdatedDate
                }));
            });
        }
    }
}
