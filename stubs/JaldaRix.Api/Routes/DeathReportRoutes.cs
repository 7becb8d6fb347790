// Stand-in for the JaldaRix backend (not the real one): api/DeathReport (one report per resident).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class DeathReportRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/DeathReport");

            // null when the resident has none; the page then starts one.
            api.GetObject("GetByResidentId/{residentId}", (int residentId) =>
                store.DeathReports.Find(d => d.FacilityResidentId == residentId) is { } report
                    ? Reply.Json(Describe(store, report))
                    : Reply.Null);

            // Adds or replaces the resident's report; the resident is then no longer active. Success is an empty body.
            api.PostObject("PostSave", async (HttpRequest request) =>
            {
                var report = await Body.Read<DeathReport>(request);
                var resident = store.Resident(report.FacilityResidentId);
                if (resident == null)
                {
                    return Reply.ErrorObject("resident not found");
                }
                report.FacilityResidentDeathReportId =
                    store.DeathReports.Find(d => d.FacilityResidentId == report.FacilityResidentId)?.FacilityResidentDeathReportId ?? 0;
                report.FacilityPersonnelPhysician = null;
                report.UpdatedDate = DateTime.Now;
                store.Save(store.DeathReports, report, nameof(DeathReport.FacilityResidentDeathReportId));
                resident.DateOfDeath = report.DateOfDeath.HasValue ? Dates.Day(report.DateOfDeath.Value) : null;
                return Reply.Empty;
            });

            api.GetText("GetDownload/{id}", (int id) =>
            {
                var report = store.Find(store.DeathReports, id, nameof(DeathReport.FacilityResidentDeathReportId));
                if (report == null)
                {
                    return Reply.Error("report not found");
                }
                Describe(store, report);
                return Reply.Json(store.AddPdf("deathreport-" + id, "Death Report", new[]
                {
                    "Resident: " + Store.FullName(store.Resident(report.FacilityResidentId)),
                    "Date of death: " + Dates.Day(report.DateOfDeath), "Place of death: " + report.PlaceOfDeath,
                    "Cause of death: " + report.CauseOfDeath, "Prior condition: " + report.PriorCondition,
                    "Immediate action taken: " + report.ImmediateActionTaken, "Physician: " + report.FacilityPersonnelPhysician?.FullName,
                    "Mortician: " + report.MorticianName, "Submitted by: " + report.SubmittedBy, report.StrUpdatedDate
                }));
            });
        }

        private static DeathReport Describe(Store store, DeathReport report)
        {
            report.StrUpdatedByUser = store.UserName(report.UpdatedById);
            report.FacilityPersonnelPhysician = store.Person(report.FacilityPersonnelPhysicianId ?? 0) is { } p ? Display.Person(store, p) : null;
            return report;
        }
    }
}
