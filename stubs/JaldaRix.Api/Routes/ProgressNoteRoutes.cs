// Stand-in for the JaldaRix backend (not the real one): api/ProgressNote (a resident's notes and the pre-texts).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;

namespace JaldaRix.Api.Routes
{
    public static class ProgressNoteRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/ProgressNote");
            IResult Notes(int residentId, Func<Note, bool> filter) => Reply.Json(store.Notes
                .Where(n => n.FacilityResidentId == residentId && filter(n)).OrderByDescending(n => n.Date).Select(n => Describe(store, n)));

            api.GetList("GetAllProgressNoteByResidentId/{residentId}", (int residentId) => Notes(residentId, n => true));

            api.GetList("GetAllProgressNotePreText", () => Reply.Json(store.PreTexts));

            // Dates "MM-dd-yyyy"; categoryId is a pre-text, personnelId who wrote it, 0 for any.
            api.GetList("GetAllProgressNoteByDate/{residentId}/{categoryId}/{personnelId}/{from}/{to}",
                (int residentId, int categoryId, int personnelId, string from, string to) =>
                    Dates.Parse(from) is { } start && Dates.Parse(to) is { } end
                        ? Notes(residentId, n => n.Date >= start && n.Date < end.Date.AddDays(1) &&
                                                 (categoryId == 0 || n.FacilityResidentProgressNotePretextId == categoryId) &&
                                                 (personnelId == 0 || n.GenericPersonnelId == personnelId))
                        : Reply.Null);

            api.GetList("GetAddProgressNoteByResidentId/{userId}/{residentId}/{date}/{categoryId}/{enteredById}/{note}",
                (int userId, int residentId, string date, int categoryId, int enteredById, string note) =>
                {
                    var body = new NoteBody
                    {
                        UpdatedById = userId, FacilityResidentId = residentId, GenericPersonnelId = enteredById, Description = Uri.UnescapeDataString(note),
                        FacilityResidentProgressNotePretextId = categoryId == 0 ? null : categoryId
                    };
                    return Save(store, body, Dates.Parse(date)) ? Notes(residentId, n => true) : Reply.Null;
                });

            // Id 0 adds a note; a pre-text id makes the pre-text the note.
            api.PostText("PostAddProgressNoteByResidentId", async (HttpRequest request) =>
                Save(store, await Body.Read<NoteBody>(request), null) ? Reply.Ok : Reply.Error("note not saved"));

            api.PostText("PostDeleteProgressNote", async (HttpRequest request) =>
            {
                var body = await Body.Read<NoteBody>(request);
                return store.Notes.RemoveAll(n => n.FacilityResidentProgressNoteId == body.FacilityResidentProgressNoteId) > 0
                    ? Reply.Ok
                    : Reply.Error("note not found");
            });
        }

        public static Note Describe(Store store, Note n)
        {
            n.EnteredBy = Store.FullName(store.Person(n.GenericPersonnelId));
            if (n.EnteredBy == "")
            {
                n.EnteredBy = store.UserName(n.UpdatedById);
            }
            n.ProgressNoteDate = Dates.DayTime(n.Date);
            return n;
        }

        private static bool Save(Store store, NoteBody body, DateTime? date)
        {
            var preText = store.PreTexts.Find(p => p.FacilityResidentProgressNotePretextId == body.FacilityResidentProgressNotePretextId);
            var note = body.FacilityResidentProgressNoteId == 0
                ? new Note { FacilityResidentProgressNoteId = store.NextId(), FacilityResidentId = body.FacilityResidentId, Date = date ?? DateTime.Now }
                : store.Notes.Find(n => n.FacilityResidentProgressNoteId == body.FacilityResidentProgressNoteId);
            if (note == null || store.Resident(body.FacilityResidentId) == null || (body.FacilityResidentProgressNotePretextId != null && preText == null))
            {
                return false;
            }
            note.FacilityResidentProgressNotePretextId = preText?.FacilityResidentProgressNotePretextId ?? 0;
            note.PreText = preText?.PreText;
            note.Description = preText?.PreText ?? body.Description;
            note.GenericPersonnelId = body.GenericPersonnelId ?? 0;
            note.UpdatedById = body.UpdatedById;
            if (!store.Notes.Contains(note))
            {
                store.Notes.Add(note);
            }
            return true;
        }
    }
}
