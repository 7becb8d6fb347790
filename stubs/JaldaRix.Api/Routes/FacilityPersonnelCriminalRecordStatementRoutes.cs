// Stand-in for the JaldaRix backend (not the real one): api/FacilityPersonnelCriminalRecordStatement (a staff member's statements).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class FacilityPersonnelCriminalRecordStatementRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/FacilityPersonnelCriminalRecordStatement");
            const string id = nameof(FacilityPersonnelCriminalRecordStatement.FacilityPersonnelCriminalRecordStatementId);

            api.GetList("GetAllByPersonnel/{facilityPersonnelId}", (int facilityPersonnelId) =>
                Reply.Json(store.CriminalRecords.Where(c => c.FacilityPersonnelId == facilityPersonnelId).OrderByDescending(c => c.UpdatedDate)));

            // Id 0 or unknown: a body holding "error", and the caller starts a new statement.
            api.GetObject("GetById/{statementId}", (int statementId) =>
                store.Find(store.CriminalRecords, statementId, id) is { } c ? Reply.Json(c) : Reply.ErrorObject("statement not found"));

            api.PostText("SaveCriminalRecord", async (HttpRequest request) =>
            {
                var statement = await Body.Read<FacilityPersonnelCriminalRecordStatement>(request);
                if (store.StaffRow(statement.FacilityPersonnelId) == null)
                {
                    return Reply.Error("personnel not found");
                }
                Stamps.Apply(store, statement, store.Find(store.CriminalRecords, statement.FacilityPersonnelCriminalRecordStatementId, id), statement.UpdatedById);
                return store.Save(store.CriminalRecords, statement, id) ? Reply.Ok : Reply.Error("statement not found");
            });

            api.GetText("Delete/{statementId}/{updatedById}", (int statementId, int updatedById) =>
                store.Remove(store.CriminalRecords, statementId, id) ? Reply.Ok : Reply.Error("statement not found"));

            api.GetText("GetDownload/{statementId}", (int statementId) =>
            {
                var c = store.Find(store.CriminalRecords, statementId, id);
                if (c == null)
                {
                    return Reply.Error("statement not found");
                }
                return Reply.Json(store.AddPdf("criminalrecord-" + statementId, "Criminal Record Statement", new[]
                {
                    "Personnel: " + Store.FullName(store.Person(store.StaffRow(c.FacilityPersonnelId)?.GenericPersonnelId ?? 0)),
                    "Convicted in California: " + (c.IsConvictedInCalifornia ? "Yes" : "No"),
                    "Convicted in another state: " + (c.IsConvictedFromAnother ? "Yes" : "No"),
                    "Offense: " + c.TheOffense, "Place: " + c.PlaceOfCommittedOffense, "When: " + c.OccurrenceOfOffense,
                    "What happened: " + c.WhatHappened, "Updated: " + c.StrUpdatedByUser + " " + c.StrUpdatedDate
                }));
            });
        }
    }
}
