// Stand-in for the JaldaRix backend (not the real one): the required-document checklist, uploads and DocuSign,
// one piece for residents (api/FacilityResident) and personnel (api/FacilityPersonnel).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;

namespace JaldaRix.Api.Routes
{
    public static class RequiredDocuments
    {
        public static void Map(RouteGroupBuilder api, Store store, bool forPersonnel, string checklistRoute)
        {
            // The wire names differ only in this prefix: FacilityResidentDocumentId / GenericPersonnelDocumentId, ...
            var prefix = forPersonnel ? "GenericPersonnel" : "FacilityResident";
            string OwnerName(int ownerId) => forPersonnel
                ? (store.Person(ownerId) is { } p ? Store.FullName(p) : null)
                : (store.Resident(ownerId) is { } r ? Store.FullName(r) : null);
            DocRecord Doc(int docId) => store.Docs.Find(d => d.Id == docId && d.ForPersonnel == forPersonnel);
            DocName Name(int docNameId) => store.DocNames.Find(n => n.Id == docNameId && n.ForPersonnel == forPersonnel);
            DocRecord Record(int ownerId, DocName name)
            {
                var record = store.Docs.Find(d => d.OwnerId == ownerId && d.DocNameId == name.Id && d.ForPersonnel == forPersonnel);
                if (record == null)
                {
                    record = new DocRecord { Id = store.NextId(), OwnerId = ownerId, DocNameId = name.Id, ForPersonnel = forPersonnel };
                    store.Docs.Add(record);
                }
                return record;
            }

            // One row per document name.
            api.GetList(checklistRoute + "/{ownerId}", (int ownerId) =>
            {
                if (OwnerName(ownerId) == null)
                {
                    return Reply.Null;
                }
                return Reply.Json(store.DocNames.Where(n => n.ForPersonnel == forPersonnel).Select(name =>
                {
                    var record = Record(ownerId, name);
                    return new Dictionary<string, object>
                    {
                        [prefix + "DocumentNameId"] = name.Id,
                        [prefix + "DocumentId"] = record.Id,
                        ["DocusignEnvelopeId"] = record.EnvelopeId,
                        ["DocusignTemplateId"] = name.DocusignTemplateId,
                        ["HasFileUploaded"] = record.FileId != null,
                        ["HasDownloadFile"] = record.FileId != null,
                        ["DocumentName"] = name.Name
                    };
                }));
            });

            // Success is an empty body.
            api.PostText("PostRequiredDoc/{ownerId}/{docNameId}/{userId}", async (int ownerId, int docNameId, int userId, HttpRequest request) =>
            {
                var name = Name(docNameId);
                if (OwnerName(ownerId) == null || name == null || !request.HasFormContentType)
                {
                    return Reply.Error("unknown document");
                }
                var form = await request.ReadFormAsync();
                var bytes = await Body.Part(form, "file");
                if (bytes == null)
                {
                    return Reply.Error("no file");
                }
                var record = Record(ownerId, name);
                if (record.FileId != null)
                {
                    store.Files.Remove(record.FileId.Value);
                }
                record.FileId = store.AddFile(form.Files["file"].FileName, bytes).Id;
                return Reply.Empty;
            });

            api.GetText("GetDownloadUploadedRequiredDoc/{docId}", (int docId) =>
                Doc(docId)?.FileId is int fileId ? Reply.Json(Store.Link(store.Files[fileId])) : Reply.Error("no file uploaded"));

            api.GetText("GetRemoveUploadedFile/{docId}/{userId}", (int docId, int userId) =>
            {
                var record = Doc(docId);
                if (record?.FileId == null)
                {
                    return Reply.Error("no file uploaded");
                }
                store.Files.Remove(record.FileId.Value);
                record.FileId = null;
                return Reply.Ok;
            });

            // The callers read failures from the status line here.
            api.GetText("GetSendDocuSign/{docId}/{docNameId}/{ownerId}/{userId}", (int docId, int docNameId, int ownerId, int userId) =>
            {
                var record = Doc(docId);
                if (record == null || record.DocNameId != docNameId || record.OwnerId != ownerId ||
                    string.IsNullOrEmpty(Name(docNameId).DocusignTemplateId))
                {
                    return Reply.ServerError("document cannot be sent through DocuSign");
                }
                record.EnvelopeId = "ENV-" + record.Id;
                return Reply.Ok;
            });

            api.GetText("GetDownloadDocusign/{docId}/{userId}", (int docId, int userId) =>
            {
                var record = Doc(docId);
                if (record?.EnvelopeId == null)
                {
                    return Reply.ServerError("DocuSign not sent");
                }
                var name = Name(record.DocNameId).Name;
                return Reply.Json(store.AddPdf("signed-" + record.Id, name, new[]
                {
                    "Signed by: " + OwnerName(record.OwnerId),
                    "Envelope: " + record.EnvelopeId,
                    "Downloaded by: " + store.UserName(userId)
                }));
            });
        }
    }
}
