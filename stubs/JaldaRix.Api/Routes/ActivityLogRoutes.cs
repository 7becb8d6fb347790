// Stand-in for the JaldaRix backend (not the real one): api/ActivityLog (a resident's ADL set-ups and what was done today).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using Newtonsoft.Json;

namespace JaldaRix.Api.Routes
{
    public static class ActivityLogRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/ActivityLog");
            ActivityLog Setup(int activityLogId) => store.Adls.Find(a => a.ActivityLogId == activityLogId);
            IResult Setups(int residentId, int categoryId) => Reply.Json(store.Adls
                .Where(a => a.FacilityResidentId == residentId && (categoryId == 0 || a.ActivityLogCategoryId == categoryId))
                .OrderBy(a => a.Time).Select(a => Describe(store, a)));
            IResult History(ActivityLog setup) => setup == null
                ? Reply.Null
                : Reply.Json(store.AdlDone.Where(d => d.ActivityLogId == setup.ActivityLogId).OrderByDescending(d => d.TimeDone)
                    .Select(d => Entry(store, setup, d)));

            api.GetObject("GetByActivityId/{activityId}", (int activityId) =>
                Setup(activityId) is { } a ? Reply.Json(Describe(store, a)) : Reply.Null);

            api.GetList("GetAllCategory", () => Reply.Json(store.AdlCategories
                .Select(c => new DropDownList { Text = c.CategoryName, Value = c.ActivityLogCategoryId.ToString() })));

            api.GetList("GetAllActivityLogCategory", () => Reply.Json(store.AdlCategories));

            api.GetList("GetAllActivityLogCategoryItemByCategory/{categoryId}", (int categoryId) => Reply.Json(store.AdlItems
                .Where(i => i.ActivityLogCategoryId == categoryId)
                .Select(i => new DropDownList { Text = i.ItemName, Value = i.ActivityLogCategoryItemId.ToString() })));

            // status: "todo" (scheduled today, not done yet) or "done" (done today).
            api.GetList("GetAllActivityForToday/{residentId}/{status}", (int residentId, string status) => status switch
            {
                "todo" => Reply.Json(store.TodoToday(residentId).OrderBy(a => a.Time).Select(a => Entry(store, a, null))),
                "done" => Reply.Json(store.DoneToday(residentId).OrderBy(d => d.TimeDone).Select(d => Entry(store, Setup(d.ActivityLogId), d))),
                _ => Reply.Null
            });

            // categoryId 0: every category.
            api.GetList("GetAllActivityByResident/{residentId}/{categoryId}", (int residentId, int categoryId) => Setups(residentId, categoryId));
            api.GetList("GetAllActivityLogByResidentId/{residentId}", (int residentId) => Setups(residentId, 0));
            api.GetList("GetAllActivityItemByResidentId/{residentId}", (int residentId) => Setups(residentId, 0));

            api.GetList("GetAllActivityByActivityId/{activityLogId}", (int activityLogId) => History(Setup(activityLogId)));
            api.GetList("GetAllItemByActivityLogIdAndResidentId/{residentId}/{activityLogId}", (int residentId, int activityLogId) =>
                History(Setup(activityLogId) is { } a && a.FacilityResidentId == residentId ? a : null));

            // comment = the button pressed, date "MM-dd-yyyy", time = ticks, remarks free text or "none"; comment and remarks come escaped (the server leaves "/" as %2F).
            api.GetObject("GetAllActivityUpdateProgress/{residentId}/{activityLogId}/{newComment}/{dateDone}/{timeDone}/{userId}/{**remarks}",
                (int residentId, int activityLogId, string newComment, string dateDone, long timeDone, int userId, string remarks) =>
                {
                    var setup = Setup(activityLogId);
                    if (setup == null || setup.FacilityResidentId != residentId || Dates.Parse(dateDone) is not { } date)
                    {
                        return Reply.ErrorObject("activity not found");
                    }
                    MarkDone(store, setup, newComment, date, new DateTime(timeDone), userId, remarks == null ? null : Uri.UnescapeDataString(remarks.Trim('/')));
                    return Reply.Ok;
                });

            api.GetObject("GetAllInsertToActivityLogList/{userId}/{activityId}/{newComment}", (int userId, int activityId, string newComment) =>
            {
                var setup = Setup(activityId);
                if (setup == null)
                {
                    return Reply.ErrorObject("activity not found");
                }
                MarkDone(store, setup, newComment, DateTime.Today, DateTime.Now, userId, "none");
                return Reply.Ok;
            });

            api.GetObject("UpdateActivityLogIsDone/{userId}/{activityId}/{isDone}", (int userId, int activityId, bool isDone) =>
            {
                var setup = Setup(activityId);
                if (setup == null)
                {
                    return Reply.ErrorObject("activity not found");
                }
                store.AdlDone.RemoveAll(d => d.ActivityLogId == activityId && d.Date == DateTime.Today);
                if (isDone)
                {
                    MarkDone(store, setup, "Yes", DateTime.Today, DateTime.Now, userId, "none");
                }
                return Reply.Ok;
            });

            // Undoes today's entry of the set-up (the last one if none is today's).
            api.GetObject("GetAllDeleteProgress/{activityLogId}/{userId}", (int activityLogId, int userId) =>
            {
                var entry = store.AdlDone.Where(d => d.ActivityLogId == activityLogId)
                    .OrderBy(d => d.Date == DateTime.Today).ThenBy(d => d.TimeDone).LastOrDefault();
                if (entry == null)
                {
                    return Reply.ErrorObject("nothing to undo");
                }
                store.AdlDone.Remove(entry);
                return Reply.Ok;
            });

            // activityLogId 0 adds a set-up; time = ticks of the time of day.
            api.GetText("AddEditActivityLog/{residentId}/{activityLogId}/{itemId}/{timeDone}/{isMonday}/{isTuesday}/{isWednesday}/{isThursday}/{isFriday}/{isSaturday}/{isSunday}/{userId}",
                (int residentId, int activityLogId, int itemId, long timeDone, bool isMonday, bool isTuesday, bool isWednesday,
                    bool isThursday, bool isFriday, bool isSaturday, bool isSunday, int userId) =>
                {
                    var item = store.AdlItems.Find(i => i.ActivityLogCategoryItemId == itemId);
                    var setup = activityLogId == 0 ? new ActivityLog { FacilityResidentId = residentId } : Setup(activityLogId);
                    if (item == null || store.Resident(residentId) == null || setup == null || setup.FacilityResidentId != residentId)
                    {
                        return Reply.Error("activity not saved");
                    }
                    setup.ActivityLogCategoryItemId = itemId;
                    setup.ActivityLogCategoryId = item.ActivityLogCategoryId;
                    setup.Time = new DateTime(timeDone).TimeOfDay;
                    setup.IsMonday = isMonday;
                    setup.IsTuesday = isTuesday;
                    setup.IsWednesday = isWednesday;
                    setup.IsThursday = isThursday;
                    setup.IsFriday = isFriday;
                    setup.IsSaturday = isSaturday;
                    setup.IsSunday = isSunday;
                    if (activityLogId == 0)
                    {
                        setup.ActivityLogId = store.NextId();
                        store.Adls.Add(setup);
                    }
                    return Reply.Ok;
                });

            api.GetText("GetDeleteActivity/{activityLogId}/{userId}", (int activityLogId, int userId) =>
            {
                if (!store.Remove(store.Adls, activityLogId, nameof(ActivityLog.ActivityLogId)))
                {
                    return Reply.Error("activity not found");
                }
                store.AdlDone.RemoveAll(d => d.ActivityLogId == activityLogId);
                return Reply.Ok;
            });
        }

        // A set-up with the names and texts the pages show.
        public static ActivityLog Describe(Store store, ActivityLog a)
        {
            var item = store.AdlItems.Find(i => i.ActivityLogCategoryItemId == a.ActivityLogCategoryItemId);
            a.ItemName = item?.ItemName;
            a.CategoryItem = item?.ItemName;
            a.CategoryName = store.AdlCategories.Find(c => c.ActivityLogCategoryId == a.ActivityLogCategoryId)?.CategoryName;
            a.FullName = Store.FullName(store.Resident(a.FacilityResidentId));
            a.StrTime = Dates.Time(a.Time);
            a.ActivityTime = a.StrTime;
            var days = Enum.GetValues<DayOfWeek>().Where(d => Store.IsScheduled(a, d)).ToList();
            a.DayRecurrence = days.Count;
            a.Days = days.Count == 7 ? "Everyday" : string.Join(", ", days.Select(d => d.ToString()[..3]));
            return a;
        }

        // One line of a day's list: the set-up and, once done, who did what and when.
        public static ActivityLog Entry(Store store, ActivityLog setup, AdlDone done)
        {
            var entry = JsonConvert.DeserializeObject<ActivityLog>(JsonConvert.SerializeObject(Describe(store, setup)));
            entry.ServerTime = DateTime.Now;
            entry.ActivityDate = done?.Date ?? DateTime.Today;
            if (done != null)
            {
                entry.ActivityLogListId = done.ActivityLogListId;
                entry.Comments = done.Comments;
                entry.UpdateRemarks = done.UpdateRemarks;
                entry.TimeDone = Dates.DayTime(done.TimeDone);
                entry.StrUpdatedByUser = store.UserName(done.UpdatedById);
                entry.StrUpdatedDate = Dates.DayTime(done.TimeDone);
                entry.IsDoneYes = done.Comments == "Yes";
                entry.IsDoneNo = done.Comments == "No";
                entry.IsDoneResidentRefused = done.Comments == "Resident Refused" || done.Comments == "RR";
                entry.IsDoneResidentNotAvailable = done.Comments == "Resident Not Available" || done.Comments == "RNA";
            }
            return entry;
        }

        private static void MarkDone(Store store, ActivityLog setup, string comment, DateTime date, DateTime time, int userId, string remarks)
        {
            var entry = store.AdlDone.Find(d => d.ActivityLogId == setup.ActivityLogId && d.Date == date.Date);
            if (entry == null)
            {
                entry = new AdlDone { ActivityLogListId = store.NextId(), ActivityLogId = setup.ActivityLogId, Date = date.Date };
                store.AdlDone.Add(entry);
            }
            entry.Comments = Uri.UnescapeDataString(comment);
            entry.UpdateRemarks = remarks;
            entry.TimeDone = date.Date.Add(time.TimeOfDay);
            entry.UpdatedById = userId;
            entry.UpdatedDate = DateTime.Now;
        }
    }
}
