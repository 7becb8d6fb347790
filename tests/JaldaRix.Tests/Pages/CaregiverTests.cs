using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaldaRix.Api.Data;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using JaldaRix.Portable;
using JaldaRix.Portable.Franchisee;
using JaldaRix.Portable.Views;
using JaldaRix.Tests.Support;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace JaldaRix.Tests.Pages
{
    // The caregiver's day: the residents tab, a resident's To Do / Done / Progress Notes, recording and
    // undoing activities, notes, reports and the facility's activities.
    public class CaregiverTests
    {
        /// <summary>
        /// Account id of the "caregiver" sign-in. Records the caregiver makes carry it as
        /// UpdatedById.
        /// </summary>
        private const int Carla = 4;

        [Fact]
        public async Task TheResidentsTabListsTheActiveResidentsAndOpensTheirProfile()
        {
            await using var api = await TestApi.StartAsync();
            var residents = (Residents)await Phone.SignIn("caregiver", "caregiver123");

            Assert.Equal("SUNRISE CARE HOME", residents.Named<Label>("lblFacility").Text);
            // The order matters: Assert.Equal compares the sequences item by item.
            Assert.Equal(new[] { "John Carter", "Robert Hughes", "Mary Wilson" }, Items<FacilityResident>(residents, "listView").Select(r => r.FullName));

            ((View)residents.Named<Label>("lblFacility").Parent.Parent).Tap();
            // The facility header opens PageFacilities. Popping it returns to Residents before a
            // resident is opened.
            await Phone.ShownAs<PageFacilities>();
            await Phone.Shown.Navigation.PopAsync();

            var profile = await Open(residents, "Mary Wilson");
            Assert.Equal("MARY WILSON", profile.Named<Label>("lblName").Text);
        }

        [Fact]
        public async Task AResidentsDayShowsToDoDoneAndNotes()
        {
            await using var api = await TestApi.StartAsync();
            var profile = await SignInAndOpen("John Carter");

            Assert.Equal(("JOHN CARTER", "03/12/1940"), (profile.Named<Label>("lblName").Text, profile.Named<Label>("lblBirthDate").Text));
            Assert.Contains("MEDICATION - MORNING MEDICATION", profile.Named<RadListView>("listTodo").Texts());
            Assert.Contains("MEALS - DINNER", profile.Named<RadListView>("listTodo").Texts());
            // Breakfast is already done today, so it is listed under Done and not under To Do.
            Assert.DoesNotContain("MEALS - BREAKFAST", profile.Named<RadListView>("listTodo").Texts());

            await ChooseTab(profile, "Done");
            Assert.Equal(new[] { "MEALS - BREAKFAST" }, Items<ActivityLog>(profile, "listDone").Select(a => a.FullActivityName));
            // "Yes" is the Comments of the seeded breakfast record, shown in the Done row.
            Assert.Contains("Yes", profile.Named<RadListView>("listDone").Texts());

            await ChooseTab(profile, "Progress Notes");
            Assert.Equal(new[] { "Resident ate well today.", "Visited by his daughter in the afternoon." }, Notes(profile));
        }

        [Fact]
        public async Task PullingEachListReloadsItAndEndsTheRefresh()
        {
            await using var api = await TestApi.StartAsync();
            var profile = await SignInAndOpen("John Carter");
            // These records are added after the profile loaded, so only a pull can bring them in.
            // The pull is expected to drop MEALS - DINNER from To Do.
            api.Store.AdlDone.Add(new AdlDone { ActivityLogListId = 1, ActivityLogId = 604, Date = DateTime.Today, TimeDone = DateTime.Now, Comments = "Yes" });
            api.Store.Notes.Add(new Note { FacilityResidentProgressNoteId = 2, FacilityResidentId = 1, Description = "Slept late.", Date = DateTime.Now });

            await Pull(profile, "listTodo", () => !ToDo(profile).Contains("MEALS - DINNER"));
            await ChooseTab(profile, "Done");
            // The seeded breakfast plus the record added above gives 1 + 1 = 2.
            await Pull(profile, "listDone", () => Items(profile, "listDone").Cast<object>().Count() == 2);
            await ChooseTab(profile, "Progress Notes");
            await Pull(profile, "listProgressNote", () => Notes(profile).Contains("Slept late."));

            Report(profile, "VIEW DONE ADL");
            var done = await Phone.ShownAs<DoneADL>();
            api.Store.AdlDone.Add(new AdlDone { ActivityLogListId = 2, ActivityLogId = 602, Date = DateTime.Today, TimeDone = DateTime.Now, Comments = "Yes" });
            // DoneADL has its own list. The record added just before makes 2 + 1 = 3.
            await Pull(done, "listDone", () => Items(done, "listDone").Cast<object>().Count() == 3);
            await done.Navigation.PopAsync();

            TapNote(profile, "Resident ate well today.");
            var edit = await Phone.ShownAs<EditNote>();
            api.Store.PreTexts.Add(new ProgressNote { FacilityResidentProgressNotePretextId = 5, PreText = "Resident had visitors.", Description = "Resident had visitors." });
            // The seeded pretexts plus the one added above must total 5.
            await Pull(edit, "listPreText", () => Items(edit, "listPreText").Cast<object>().Count() == 5);
        }

        /// <summary>
        /// Sends a refresh and waits until the reloaded data shows. Only then does it check that
        /// the refresh indicator was switched off; checking earlier could pass before the load
        /// ended.
        /// </summary>
        private static async Task Pull(Page page, string list, Func<bool> reloaded)
        {
            page.Named<RadListView>(list).SendRefreshRequested();
            await Phone.Until(reloaded, list + " reloaded");
            Assert.False(page.Named<RadListView>(list).IsRefreshing);
        }

        [Fact]
        public async Task RecordingAnActivityMovesItFromToDoToDone()
        {
            await using var api = await TestApi.StartAsync();
            var profile = await SignInAndOpen("John Carter");
            Tap(profile, "listTodo", "MEDICATION - MORNING MEDICATION");
            var action = await Phone.ShownAs<AddAction>();
            // The scheduled start time of the activity, shown before anything is recorded.
            Assert.Equal("09:00 AM", action.Named<Label>("lblStartTime").Text);

            // The picked time, 9:20 today, is what is stored as TimeDone, not the moment of the
            // tap.
            action.Named<RadDateTimePicker>("dtpActualTime").Date = DateTime.Today.AddHours(9).AddMinutes(20);
            action.Named<Editor>("txtFreeText").Text = "Dizzy? BP 130/85 checked";
            // The tapped button's text becomes Comments and the free text becomes UpdateRemarks.
            Button(action, "Resident Refused").SendClicked();

            await Phone.ShownAs<ResidentProfile>();
            await Phone.Until(() => !ToDo(profile).Contains("MEDICATION - MORNING MEDICATION"), "the To Do list without the activity");
            await ChooseTab(profile, "Done");
            Assert.Contains("MEDICATION - MORNING MEDICATION", profile.Named<RadListView>("listDone").Texts());
            // Single fails if recording wrote two rows for log 602 today, or none.
            var done = api.Store.AdlDone.Single(d => d.ActivityLogId == 602 && d.Date == DateTime.Today);
            Assert.Equal(("Resident Refused", "Dizzy? BP 130/85 checked", DateTime.Today.AddHours(9).AddMinutes(20), Carla),
                (done.Comments, done.UpdateRemarks, done.TimeDone, done.UpdatedById));
        }

        [Fact]
        public async Task RecordingSeveralRecordsEachTickedActivity()
        {
            await using var api = await TestApi.StartAsync();
            var profile = await SignInAndOpen("Robert Hughes");

            // Nothing is ticked yet, so the page alerts instead of opening AddActionList.
            Image(profile, "\uF055").Tap();
            // AlertAfter's argument grows by one with each alert in the test: 0 here, 1 for the
            // second.
            Assert.Equal("Please select at least one activity", (await Phone.AlertAfter(0)).Message);

            // Robert Hughes has two To Do activities, so this ticks both (checked as 2 below).
            foreach (var box in profile.Named<RadListView>("listTodo").Descendants().OfType<CheckBox>())
                box.IsChecked = true;
            Image(profile, "\uF055").Tap();
            var list = await Phone.ShownAs<AddActionList>();
            Assert.Equal(2, Items(list, "listTodo").Cast<object>().Count());
            Button(list, "RR").SendClicked();

            await Phone.ShownAs<ResidentProfile>();
            await Phone.Until(() => profile.Named<Label>("lblNoDataTodo").IsVisible, "an empty To Do list");
            Assert.Equal("No Data", profile.Named<Label>("lblNoDataTodo").Text);
            // An empty free text is stored as "none". Both ticked activities get the same "RR".
            Assert.Equal(new[] { ("RR", "none"), ("RR", "none") },
                api.Store.AdlDone.Where(d => d.ActivityLogId == 608 || d.ActivityLogId == 609).Select(d => (d.Comments, d.UpdateRemarks)));

            // After recording, nothing is ticked, so the empty-selection alert comes back and the
            // profile stays shown.
            Image(profile, "\uF055").Tap();
            Assert.Equal("Please select at least one activity", (await Phone.AlertAfter(1)).Message);
            // The profile stays on top after the alert.
            Assert.Same(profile, Phone.Shown);
        }

        [Fact]
        public async Task UndoingADoneActivityPutsItBackInToDo()
        {
            await using var api = await TestApi.StartAsync();
            var profile = await SignInAndOpen("John Carter");
            await ChooseTab(profile, "Done");

            Tap(profile, "listDone", "MEALS - BREAKFAST");
            var undo = await Phone.ShownAs<DeleteAction>();
            Assert.Equal(("Yes", "Ate everything"), (undo.Named<Label>("lblAction").Text, undo.Named<Label>("lblRemarks").Text));
            // Single requires DeleteAction to hold exactly one RadButton, the undo button.
            undo.Descendants().OfType<RadButton>().Single().SendClicked();

            await Phone.ShownAs<ResidentProfile>();
            // Breakfast was the only done activity today, so undoing it empties Done.
            await Phone.Until(() => Items(profile, "listDone").Cast<object>().Count() == 0, "an empty Done list");
            // 601 is the log id of the undone breakfast.
            Assert.DoesNotContain(api.Store.AdlDone, d => d.Date == DateTime.Today && d.ActivityLogId == 601);
            await ChooseTab(profile, "To Do");
            Assert.Contains("MEALS - BREAKFAST", ToDo(profile));
        }

        [Fact]
        public async Task ViewDoneAdlShowsTheDoneListAndUndoes()
        {
            await using var api = await TestApi.StartAsync();
            var profile = await SignInAndOpen("John Carter");

            Report(profile, "VIEW DONE ADL");
            var done = await Phone.ShownAs<DoneADL>();
            Assert.Equal("JOHN CARTER", done.Named<Label>("lblName").Text);
            // Single: breakfast is the only row in this list.
            done.Named<RadListView>("listDone").SendItemTapped(Items<ActivityLog>(done, "listDone").Single());
            var undo = await Phone.ShownAs<DeleteAction>();
            Assert.Equal("Ate everything", undo.Named<Label>("lblRemarks").Text);
            undo.Descendants().OfType<RadButton>().Single().SendClicked();

            await Phone.ShownAs<DoneADL>();
            await Phone.Until(() => done.Named<Label>("lblNoDataDone").IsVisible, "an empty Done list");
            await done.Navigation.PopAsync();
            // Popping back to the profile reloads To Do, bringing breakfast back.
            await Phone.Until(() => ToDo(profile).Contains("MEALS - BREAKFAST"), "the undone activity back in To Do");
            // The reports popup must have closed when its label was tapped.
            Assert.False(profile.Named<RadPopup>("popup").IsOpen);
        }

        [Fact]
        public async Task ANoteIsAddedFromAPreTextOrFreeText()
        {
            await using var api = await TestApi.StartAsync();
            var (profile, add) = await AddNoteFor("Mary Wilson");
            // Tapping a pretext saves it at once; no Save button is pressed.
            add.Named<RadListView>("listPreText").SendItemTapped(Items<ProgressNote>(add, "listPreText").Single(p => p.FacilityResidentProgressNotePretextId == 3));
            await Phone.ShownAs<ResidentProfile>();
            await Phone.Until(() => Notes(profile).Contains("Resident took part in the group activity."), "the new note");

            profile.Named<Image>("imgAddNote").Tap();
            add = await Phone.ShownAs<AddNote>();
            // The trailing space is not stored: the saved description has none.
            add.Named<Editor>("txtFreeText").Text = "Walked in the garden. ";
            Button(add, "Save").SendClicked();
            await Phone.ShownAs<ResidentProfile>();
            await Phone.Until(() => Notes(profile).Contains("Walked in the garden."), "the free-text note");
            // The note is stored under the signed-in caregiver's personnel id.
            Assert.Equal(104, api.Store.Notes.Single(n => n.Description == "Walked in the garden.").GenericPersonnelId);
        }

        [Fact]
        public async Task ANoteIsEditedOrDeleted()
        {
            await using var api = await TestApi.StartAsync();
            var profile = await SignInAndOpen("John Carter");
            await ChooseTab(profile, "Progress Notes");

            TapNote(profile, "Visited by his daughter in the afternoon.");
            var edit = await Phone.ShownAs<EditNote>();
            Assert.Equal("Visited by his daughter in the afternoon.", edit.Named<Editor>("txtFreeText").Text);
            edit.Named<Editor>("txtFreeText").Text = "Visited by his son in the afternoon.";
            Button(edit, "Save").SendClicked();
            await Phone.ShownAs<ResidentProfile>();
            await Phone.Until(() => Notes(profile).Contains("Visited by his son in the afternoon."), "the edited note");
            // Editing replaces the note rather than adding one, so the count stays at 2.
            Assert.Equal(2, Notes(profile).Count);

            TapNote(profile, "Resident ate well today.");
            edit = await Phone.ShownAs<EditNote>();
            Button(edit, "Delete").SendClicked();
            await Phone.ShownAs<ResidentProfile>();
            await Phone.Until(() => Notes(profile).Count == 1, "the note gone");
            // 801 is the id of the deleted note, "Resident ate well today."
            Assert.DoesNotContain(api.Store.Notes, n => n.FacilityResidentProgressNoteId == 801);
        }

        [Fact]
        public async Task TheReportsDownloadForTheResident()
        {
            await using var api = await TestApi.StartAsync();
            var profile = await SignInAndOpen("John Carter");
            using var http = new HttpClient();

            Report(profile, "DOWNLOAD ADL");
            var adl = await Phone.ShownAs<PageADLDownload>();
            // A start date of yesterday keeps today's breakfast inside the range.
            adl.Named<RadDateTimePicker>("dtpDateFrom").Date = DateTime.Today.AddDays(-1);
            adl.Named<RadButton>("BtnDownload").SendClicked();
            var pdf = await Phone.ShownAs<PDFViewer>();
            // The viewer's URL is fetched directly, and the test server answers with the report
            // text.
            Assert.Contains("MEALS - BREAKFAST: Yes", await http.GetStringAsync(pdf._pdfUrl));
            await pdf.Navigation.PopAsync();
            await adl.Navigation.PopAsync();

            Report(profile, "DOWNLOAD PROGRESS NOTES");
            var notes = await Phone.ShownAs<PageProgressDownload>();
            notes.Named<RadDateTimePicker>("dtpDateFrom").Date = DateTime.Today.AddDays(-7);
            notes.Named<RadButton>("BtnDownload").SendClicked();
            pdf = await Phone.ShownAs<PDFViewer>();
            Assert.Contains("Visited by his daughter", await http.GetStringAsync(pdf._pdfUrl));
            await pdf.Navigation.PopAsync();
            await notes.Navigation.PopAsync();

            Report(profile, "DOWNLOAD MEDICINE");
            // The medicines report opens through Device and the face sheet through Launcher, so
            // each is counted on its own list.
            await Phone.Until(() => Device.OpenedUris.Count == 1, "the medicines PDF opened");
            Report(profile, "DOWNLOAD FACESHEET");
            await Phone.Until(() => Launcher.OpenedUris.Count == 1, "the face sheet opened");
            Assert.Contains("Face Sheet", await http.GetStringAsync(Launcher.OpenedUris[0]));
        }

        [Fact]
        public async Task TheFacilityTabShowsTodaysActivities()
        {
            await using var api = await TestApi.StartAsync();
            await Phone.SignIn("caregiver", "caregiver123");
            var home = (FrmHome)((NavigationPage)Application.Current.MainPage).RootPage;

            home.CurrentPage = home.Children.Single(c => c.Title == "Facility");
            var page = await Phone.ShownAs<FacilityActivity>();
            // ItemsSource stays null until the page's load finishes.
            await Phone.Until(() => Items(page, "listDone") != null, "today's activities");

            // The facility's schedule differs by day of the week: weekends have Bingo, weekdays
            // Morning exercise.
            var weekend = DateTime.Today.DayOfWeek == DayOfWeek.Saturday || DateTime.Today.DayOfWeek == DayOfWeek.Sunday;
            var expected = weekend ? new[] { "Breakfast", "Lunch", "Bingo", "Dinner" } : new[] { "Breakfast", "Morning exercise", "Lunch", "Dinner" };
            Assert.Equal(expected, Items<FacilityDailyActivity>(page, "listDone").Select(a => a.Description));
            Assert.Equal("Sunrise Care Home", page.Named<Label>("lblFacilityName").Text);
        }

        [Fact]
        public async Task TheFacilityListAlertsWhenTheConnectionIsLost()
        {
            await using var api = await TestApi.StartAsync();
            var residents = (Residents)await Phone.SignIn("caregiver", "caregiver123");
            var facility = (View)residents.Named<Label>("lblFacility").Parent.Parent;
            facility.Tap();
            var facilities = await Phone.ShownAs<PageFacilities>();
            await Phone.Until(() => Items(facilities, "listView") != null, "the facilities");

            // Nothing listens on port 1, so every call now fails to connect.
            RestClient._apiUrl = "http://127.0.0.1:1/";
            facilities.Named<RadListView>("listView").SendItemTapped(Items<Facility>(facilities, "listView").Single());
            Assert.Equal("please check your internet connection and try again", (await Phone.AlertAfter(0)).Message);
            // The failed call leaves the facilities page shown rather than moving on.
            Assert.Same(facilities, await Phone.Settled());

            await facilities.Navigation.PopAsync();
            facility.Tap();
            // The header tap also alerts on the failed call, yet PageFacilities is still pushed,
            // and nothing may crash.
            Assert.Equal("please check your internet connection and try again", (await Phone.AlertAfter(1)).Message);
            await Phone.ShownAs<PageFacilities>();
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public async Task OpeningAResidentWhenTheServerFailsGoesBackToLogin()
        {
            await using var api = await TestApi.StartAsync();
            var residents = (Residents)await Phone.SignIn("caregiver", "caregiver123");
            await Phone.Until(() => Items(residents, "listView") != null, "the residents");

            // From here the store fails every request. Opening a resident must then fall back to
            // Login.
            api.Store.Fault = true;
            residents.Named<RadListView>("listView").SendItemTapped(Items<FacilityResident>(residents, "listView")[0]);

            await Phone.Until(() => Application.Current.MainPage is Login, "the Login page");
        }

        [Fact]
        public async Task AReportThatFailsAlertsAndStays()
        {
            await using var api = await TestApi.StartAsync();
            var profile = await SignInAndOpen("John Carter");
            api.Store.Fault = true;

            Report(profile, "DOWNLOAD ADL");
            var adl = await Phone.ShownAs<PageADLDownload>();
            adl.Named<RadButton>("BtnDownload").SendClicked();
            Assert.Equal("error downloading file", (await Phone.AlertAfter(0)).Message);
            // The page stays open so the user can try again.
            Assert.Same(adl, Phone.Shown);
            await adl.Navigation.PopAsync();

            Report(profile, "DOWNLOAD FACESHEET");
            Assert.Equal("error downloading file", (await Phone.AlertAfter(1)).Message);
            // The face sheet is never handed to the launcher when its download fails.
            Assert.Empty(Launcher.OpenedUris);
        }

        [Fact]
        public async Task AnEmptyFreeTextNoteIsNotSaved()
        {
            await using var api = await TestApi.StartAsync();
            var (_, add) = await AddNoteFor("Mary Wilson");

            Button(add, "Save").SendClicked();

            // An empty free text is refused with an "Error" alert and the page stays open.
            Assert.Equal("Error", (await Phone.AlertAfter(0)).Title);
            Assert.Same(add, Phone.Shown);
            // Mary Wilson keeps only the note she started with.
            Assert.Single(api.Store.Notes, n => n.FacilityResidentId == 2);
        }

        /// <summary>
        /// May be null before the page loads; the waits compare against null for that reason.
        /// </summary>
        private static IEnumerable Items(Element page, string list) => page.Named<RadListView>(list).ItemsSource;

        private static T[] Items<T>(Element page, string list) => Items(page, list).Cast<T>().ToArray();

        private static List<string> ToDo(ResidentProfile profile) =>
            Items<ActivityLog>(profile, "listTodo").Select(a => a.FullActivityName).ToList();

        private static List<string> Notes(ResidentProfile profile) =>
            Items<ProgressNote>(profile, "listProgressNote").Select(n => n.Description).ToList();

        private static void Tap(ResidentProfile profile, string list, string activity) =>
            profile.Named<RadListView>(list).SendItemTapped(Items<ActivityLog>(profile, list).Single(a => a.FullActivityName == activity));

        private static void TapNote(ResidentProfile profile, string description) =>
            profile.Named<RadListView>("listProgressNote").SendItemTapped(Items<ProgressNote>(profile, "listProgressNote").Single(n => n.Description == description));

        private static RadButton Button(Page page, string text) => page.Descendants().OfType<RadButton>().Single(b => b.Text == text);

        /// <summary>
        /// imgAddNote is left out so that Single finds exactly one image with the glyph.
        /// </summary>
        private static Image Image(Page page, string glyph) =>
            page.Descendants().OfType<Image>().Single(i => i.Source is FontImageSource f && f.Glyph == glyph && i != page.Named<Image>("imgAddNote"));

        // The user opens the "Download Reports" popup and taps one of its labels.
        private static void Report(ResidentProfile profile, string label)
        {
            // This is a plain Xamarin Button, not a RadButton, so the Button helper would not find
            // it.
            profile.Descendants().OfType<Button>().Single(b => b.Text == "Download Reports").SendClicked();
            profile.Named<RadPopup>("popup").Descendants().OfType<Label>().Single(l => l.Text == label).Tap();
        }

        private static async Task<(ResidentProfile, AddNote)> AddNoteFor(string resident)
        {
            var profile = await SignInAndOpen(resident);
            await ChooseTab(profile, "Progress Notes");
            profile.Named<Image>("imgAddNote").Tap();
            return (profile, await Phone.ShownAs<AddNote>());
        }

        // The user picks a tab; the page loads its list.
        private static async Task ChooseTab(ResidentProfile profile, string header)
        {
            var tabs = profile.Named<RadTabView>("tabData");
            tabs.SelectedItem = tabs.Items.Single(t => t.HeaderText == header);
            // Settled waits for the list the tab loads.
            await Phone.Settled();
        }

        // Taps a resident on the Residents tab and waits for the profile to load.
        private static async Task<ResidentProfile> Open(Residents residents, string name)
        {
            // The list must be loaded before Single can find the resident.
            await Phone.Until(() => Items(residents, "listView") != null, "the residents");
            residents.Named<RadListView>("listView").SendItemTapped(Items<FacilityResident>(residents, "listView").Single(r => r.FullName == name));
            return await Phone.ShownAs<ResidentProfile>();
        }

        private static async Task<ResidentProfile> SignInAndOpen(string name) =>
            await Open((Residents)await Phone.SignIn("caregiver", "caregiver123"), name);
    }
}
