// Stand-in for the JaldaRix backend (not the real one): api/FacilityResidentDischarge (a resident's discharge summaries).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class FacilityResidentDischargeRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/FacilityResidentDischarge");

            api.GetList("GetAllByResidentId/{page}/{pageSize}/{residentId}", (int page, int pageSize, int residentId) =>
                Reply.Json(Paging.Page(store.Discharges.Where(d => d.FacilityResidentId == residentId)
                    .OrderByDescending(d => d.DischargedDate).Select(d => Describe(store, d)), page, pageSize)));

            api.PostText("Save", async (HttpRequest request) =>
            {
                var discharge = await Body.Read<FacilityResidentDischarge>(request);
                if (store.Resident(discharge.FacilityResidentId) == null)
                {
                    return Reply.Error("resident not found");
                }
                discharge.StrUpdatedDate = Dates.DayTime(DateTime.Now);
                return store.Save(store.Discharges, discharge, nameof(FacilityResidentDischarge.FacilityResidentDischargeId))
                    ? Reply.Ok
                    : Reply.Error("discharge not found");
            });

            api.GetText("GetDelete/{id}/{updatedById}", (int id, int updatedById) =>
                store.Remove(store.Discharges, id, nameof(FacilityResidentDischarge.FacilityResidentDischargeId))
                    ? Reply.Ok
                    : Reply.Error("discharge not found"));

            api.GetText("GetDownload/{id}", (int id) =>
            {
                var d = store.Find(store.Discharges, id, nameof(FacilityResidentDischarge.FacilityResidentDischargeId));
                if (d == null)
                {
                    return Reply.Error("discharge not found");
                }
                Describe(store, d);
                return Reply.Json(store.AddPdf("discharge-" + id, "Discharge Summary", new[]
                {
                    "Resident: " + Store.FullName(store.Resident(d.FacilityResidentId)), "Admitted: " + d.StrAdmittedDate,
                    "Discharged: " + d.StrDischargeDate + " " + d.StrTimeOfDischarged, "Length of stay: " + d.StrTotalYear,
                    "Discharged to: " + d.DischargedTo, "Admission Dx: " + d.AdmissionDx, "Additional Dx: " + d.AdditionalDx,
                    "Allergies: " + d.Allergies, "Diet: " + d.OralDiet, "Activity: " + d.Activity,
                    "Family accompanied: " + d.FamilyAccompanied + " " + d.FamilyRelationship
                }));
            });
        }

        private static FacilityResidentDischarge Describe(Store store, FacilityResidentDischarge d)
        {
            var admitted = store.Resident(d.FacilityResidentId)?.AdmittedDate;
            d.StrAdmittedDate = Dates.Day(admitted);
            d.StrDischargeDate = Dates.Day(d.DischargedDate);
            d.StrTimeOfDischarged = d.TimeOfDischarged?.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture) ?? "";
            d.StrTotalYear = admitted.HasValue ? $"{(d.DischargedDate - admitted.Value).TotalDays / 365.25:0.0} years" : "N/A";
            d.FamilyAccompanied = d.IsFamilyAccompanied ? "Yes" : "No";
            d.TransferDate = d.StrDischargeDate;
            return d;
        }
    }
}
