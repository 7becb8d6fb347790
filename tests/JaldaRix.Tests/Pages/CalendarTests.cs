/*
 * Drives the calendar screens the way a user would. It signs in with Phone.SignIn, taps images and
 * labels, sends events to the Telerik controls, and waits with Phone.Until while pages load
 * asynchronously. Each test starts its own API, often seeds api.Store first, and then checks both
 * what the controls show and what reached the store. A user whose home is PageHome reaches
 * CalendarMain through its calendar image; other users get the Calendar tab of FrmHome, which
 * shows CalendarEvent, and OpenCalendar covers both paths. Alerts are read by index through
 * Phone.AlertAfter, so each expected message's index is the number of alerts already raised in
 * that test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using JaldaRix.Portable;
using JaldaRix.Portable.AppointmentPages;
using JaldaRix.Portable.EventPages;
using JaldaRix.Portable.Events;
using JaldaRix.Portable.Franchisee;
using JaldaRix.Portable.HolidayPages;
using JaldaRix.Portable.Views;
using JaldaRix.Tests.Support;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xunit;
using Drawing = System.Drawing.Color;

namespace JaldaRix.Tests.Pages
{
    // The calendar of Sunrise Care Home (CalendarMain from PageHome, the caregiver's Calendar tab) and its records.
    public class CalendarTests
    {
        /// <summary>
        /// Read once, so every expected time in a test is built from the same day.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;

        [Theory]
        [InlineData("admin", "admin123")]
        [InlineData("caregiver", "caregiver123")]
        public async Task TheCalendarShowsTheMonthInColoursSwitchesViewPagesToTheNextMonthAndOpensAnEntry(string user, string password)
        {
            await using var api = await TestApi.StartAsync();
            // Gives the first day of next month: AddDays(1 - Day) goes back to day 1, then
            // AddMonths(1) moves forward. For example, on the 17th, AddDays(-16) gives the 1st of
            // this month, and the result is the 1st of the next.
            var next = Today.AddDays(1 - Today.Day).AddMonths(1);
            // Seeded before the calendar opens, so that its first load already includes the entry.
            // AddDays(14) puts it on day 15 of next month.
            api.Store.Holidays.Add(new Holiday { HolidayId = 970, FacilityId = 1, HolidayDate = next.AddDays(14), Description = "Founders Day" });
            // The entry is expected on the 20th of next month in that month's year, so only the
            // month and day of the birth date count.
            api.Store.Residents.Single(r => r.FacilityResidentId == 2).BirthDate = new DateTime(1938, next.Month, 20);
            // A leave from day 3 to day 4 of next month. Its entry is expected to start on day 3.
            api.Store.Leaves.Add(new FacilityEvent { FacilityId = 1, Start = next.AddDays(2), End = next.AddDays(3), Description = "Carla Reyes on leave" });
            var page = await OpenCalendar(user, password);
            var calendar = page.Named<RadCalendar>("calendar");

            var visit = await Entry(calendar, "John Carter with Dr. Paul Young");
            // Today's appointment runs from 14:00 to 15:00, not all day, in violet. Expected
            // colours are System.Drawing named colours cast to Xamarin Color.
            Assert.Equal(("Appointment", Today.AddHours(14), Today.AddHours(15), false, (Color)Drawing.Violet), (visit.Title, visit.StartDate, visit.EndDate, visit.IsAllDay, visit.Color));
            var family = await Entry(calendar, "Family visiting day");
            Assert.Equal(("Event", Today, true, (Color)Drawing.Green), (family.Title, family.StartDate, family.IsAllDay, family.Color));
            calendar.SendAppointmentTapped(visit);
            // The detail view shows timed entries as MM/dd/yyyy hh:mm tt. The all-day holiday
            // further down shows short dates instead.
            Assert.Equal(new[] { "Appointment", visit.Detail, Today.AddHours(14).ToString("MM/dd/yyyy hh:mm tt"), Today.AddHours(15).ToString("MM/dd/yyyy hh:mm tt") }, Shown(await Phone.ShownAs<ViewAppointment>()));
            await Phone.Shown.Navigation.PopAsync();

            // Tapping a day cell selects that date and changes the view: MultiDay for admin, Day
            // for the caregiver.
            calendar.SendCellTapped(Today);
            Assert.Equal((user == "admin" ? CalendarViewMode.MultiDay : CalendarViewMode.Day, Today), (calendar.ViewMode, calendar.SelectedDate));
            Click(page, "BtnMonth");
            // Month view is back, and the Month button hides itself while it is shown.
            Assert.Equal((CalendarViewMode.Month, false), (calendar.ViewMode, page.Named<RadButton>("BtnMonth").IsVisible));

            // Moving the display date to next month is what brings in the seeded holiday, birthday
            // and leave checked below.
            calendar.DisplayDate = next;
            // Each tuple gives detail, title, day of the month and colour. Days count from 1, so
            // day 15 is next.AddDays(14).
            foreach (var (detail, type, day, colour) in new[] { ("Founders Day", "Holiday", 15, Drawing.Blue), ("Birthday of Mary Wilson", "Bday", 20, Drawing.Red), ("Carla Reyes on leave", "Leave", 3, Drawing.Orange) })
            {
                var entry = await Entry(calendar, detail);
                Assert.Equal((type, next.AddDays(day - 1), true, (Color)colour), (entry.Title, entry.StartDate, entry.IsAllDay, entry.Color));
            }
            // Today's appointment is gone once next month is shown, so the calendar holds only the
            // displayed month's appointments.
            Assert.DoesNotContain(calendar.Appointments, a => a.Detail == visit.Detail);
            calendar.SendAppointmentTapped(await Entry(calendar, "Founders Day"));
            // An all-day holiday shows its short date as both start and end.
            var date = next.AddDays(14).ToShortDateString();
            Assert.Equal(new[] { "Holiday", "Founders Day", date, date }, Shown(await Phone.ShownAs<ViewAppointment>()));
        }

        [Fact]
        public async Task TheRecordsMenuOpensTheHolidayAppointmentAndEventLists()
        {
            await using var api = await TestApi.StartAsync();
            var calendar = await OpenCalendar("admin", "admin123");

            // Each item must open its list page with at least one row and close the popup. After
            // going back, the calendar must still show a known entry.
            foreach (var (item, list) in new[] { ("Holiday List", typeof(HolidayList)), ("Appointment List", typeof(AppointmentList)), ("Event List", typeof(EventList)) })
            {
                Records(calendar, item);
                await Phone.Until(() => list.IsInstanceOfType(Phone.Shown) && Items<object>(Phone.Shown).Any(), item);
                Assert.False(calendar.Named<RadPopup>("popup").IsOpen);
                await Phone.Shown.Navigation.PopAsync();
                await Entry(calendar.Named<RadCalendar>("calendar"), "Family visiting day");
            }
        }

        /// <summary>
        /// The 22 added records push the list past one page. The first page stops at 20 rows, and
        /// one load-more brings the total to 25 appointments or 24 events.
        /// </summary>
        [Theory]
        [InlineData("imgAppointment", 25, "John Carter", "Mary Wilson")]
        [InlineData("imgEvent", 24, "Family visiting day", "Summer barbecue")]
        public async Task TheAppointmentAndEventListsLoadMoreOnDemandAndShowTodayOnly(string tile, int all, string today, string next)
        {
            await using var api = await TestApi.StartAsync();
            // Dated 21 to 42 days ahead, so they sort after the seeded records and drop out when
            // the today-only filter is on.
            api.Store.Appointments.AddRange(Enumerable.Range(1, 22).Select(i =>
                new FacilityResidentAppointment { FacilityResidentAppointmentId = 910 + i, FacilityResidentId = 4, GenericPersonnelId = 303, AppointmentDate = Today.AddDays(20 + i) }));
            api.Store.Events.AddRange(Enumerable.Range(1, 22).Select(i =>
                new FacilityEvent { FacilityEventId = 940 + i, FacilityId = 1, EventDate = Today.AddDays(20 + i), Description = "Bingo", IsAllDay = true }));
            var home = await Phone.SignIn("licensee", "licensee123");
            home.Named<Image>(tile).Tap();
            await Phone.Until(() => Phone.Shown != home, "the list");
            // Events show their Subject and appointments their ResidentName. A row of any other
            // type would throw in the cast.
            List<string> Names() => Items<object>(Phone.Shown).Select(i => (i as FacilityEvent)?.Subject ?? ((FacilityResidentAppointment)i).ResidentName).ToList();

            // Soonest first: today's record comes first, then the next one due.
            await Phone.Until(() => Names().Count == 20 && Names().Take(2).SequenceEqual(new[] { today, next }), "the first page, soonest first");
            Assert.True(await Phone.Shown.Named<RadListView>("listView").SendLoadMore());
            await Phone.Until(() => Names().Count == all, "the next page");

            // Ticking the box narrows the list to today's single record.
            Phone.Shown.Named<CheckBox>("chkToday").IsChecked = true;
            await Phone.Until(() => Names().SequenceEqual(new[] { today }), "today's only");
        }

        [Fact]
        public async Task AppointmentsAreAddedOnceResidentSpecialistAndDateAreGivenEditedAndDeletedAndTheCalendarFollows()
        {
            await using var api = await TestApi.StartAsync();
            var (calendar, list) = await OpenRecords<AppointmentList>("Appointment List");
            // Add is a plain Button found by its text, unlike the named RadButtons clicked through
            // Click.
            list.Descendants().OfType<Button>().Single(b => b.Text == "Add").SendClicked();

            var edit = await Phone.ShownAs<AppointmentAddEdit>();
            // The date is cleared first, so that the third refusal, for a missing date, can be
            // reached.
            edit.Named<RadDateTimePicker>("dtpDate").Date = null;
            var steps = new Action[] { () => Choose(edit, "DdlSpecialist", "Dr. Omar Haddad"), () => Choose(edit, "DdlResident", "Mary Wilson"), () => edit.Named<RadDateTimePicker>("dtpDate").Date = Today.AddHours(16.5) };
            var refusals = new[] { "Please select specialist", "Please select resident", "Please select appointment date and time" };
            // Each round presses Update with one field still missing and expects that refusal as
            // alert i. It then fills in the field just asked for: the specialist, then the
            // resident, then today at 16:30.
            for (var i = 0; i < 3; i++)
            {
                Click(edit, "BtnUpdate");
                Assert.Equal(refusals[i], await Alert(i));
                steps[i]();
            }
            // The refused attempts stored nothing: the store still holds its four seeded
            // appointments.
            Assert.Equal(4, api.Store.Appointments.Count);
            edit.Descendants().OfType<Editor>().Single().Text = "Crown fitting";
            Click(edit, "BtnUpdate");
            Assert.Equal("Appointment Added", await Alert(3));
            // After saving, the app returns to the same list page instance, not a new one.
            Assert.Same(list, await Phone.ShownAs<AppointmentList>());
            await Item<FacilityResidentAppointment>(list, a => a.UpdateRemarks == "Crown fitting");
            var added = api.Store.Appointments.Single(a => a.UpdateRemarks == "Crown fitting");
            // The new record carries resident 2, specialist 303, today at 16:30, and UpdatedById
            // 1.
            Assert.Equal((2, 303, Today.AddHours(16.5), 1), (added.FacilityResidentId, added.GenericPersonnelId, added.AppointmentDate, added.UpdatedById));

            // Tapping row 902 opens the edit page with its stored resident and specialist already
            // picked.
            list.Named<RadListView>("listView").SendItemTapped(await Item<FacilityResidentAppointment>(list, a => a.FacilityResidentAppointmentId == 902));
            edit = await Phone.ShownAs<AppointmentAddEdit>();
            Assert.Equal(("Update Appointment", "Mary Wilson", "Dr. Omar Haddad"), (edit.Title, Picked(edit, "DdlResident"), Picked(edit, "DdlSpecialist")));
            Choose(edit, "DdlSpecialist", "Dr. Paul Young");
            Click(edit, "BtnUpdate");
            Assert.Equal("Appointment Updated", await Alert(4));
            await Item<FacilityResidentAppointment>(list, a => a.FacilityResidentAppointmentId == 902 && a.Specialist == "Dr. Paul Young");
            var edited = api.Store.Appointments.Single(a => a.FacilityResidentAppointmentId == 902);
            // Only the specialist was changed. The date and remarks stored for 902 must come
            // through the update unchanged.
            Assert.Equal((301, Today.AddDays(3).AddHours(10.5), "Dental cleaning", 1), (edited.GenericPersonnelId, edited.AppointmentDate, edited.UpdateRemarks, edited.UpdatedById));

            list.Named<RadListView>("listView").SendItemTapped(await Item<FacilityResidentAppointment>(list, a => a.FacilityResidentAppointmentId == 902));
            Click(await Phone.ShownAs<AppointmentAddEdit>(), "BtnDelete");
            Assert.Equal("Appointment Deleted", await Alert(5));
            // Waits on both the list's rows and the store, because the list reloads asynchronously
            // after the delete.
            await Phone.Until(() => Items<FacilityResidentAppointment>(list).Count == 3 && api.Store.Appointments.All(a => a.FacilityResidentAppointmentId != 902), "the deleted appointment to go");

            await list.Navigation.PopAsync();
            // Back on the calendar, the appointment added earlier shows at 16:30 under its
            // resident and specialist.
            Assert.Equal(Today.AddHours(16.5), (await Entry(calendar.Named<RadCalendar>("calendar"), "Mary Wilson with Dr. Omar Haddad")).StartDate);
        }

        [Fact]
        public async Task AHolidayIsAddedWithADescriptionEditedByAnotherUserDeletedAndTheCalendarShowsTheNewOne()
        {
            await using var api = await TestApi.StartAsync();
            var (calendar, list) = await OpenRecords<HolidayList>("Holiday List");
            List<string> Names() => Items<Holiday>(list).Select(h => h.Description).ToList();
            // The seeded holidays are listed in date order.
            await Phone.Until(() => Names().SequenceEqual(new[] { "Juneteenth", "Independence Day", "Labor Day" }), "the holidays by date");

            list.Descendants().OfType<Button>().Single(b => b.Text == "Add").SendClicked();
            var edit = await Phone.ShownAs<HolidayAddEdit>();
            Click(edit, "BtnUpdate");
            Assert.Equal("Please add description", await Alert(0));
            edit.Descendants().OfType<Editor>().Single().Text = "Staff Day";
            Click(edit, "BtnUpdate");
            Assert.Equal("Successfully Created", await Alert(1));

            list.Named<RadListView>("listView").SendItemTapped(await Item<Holiday>(list, h => h.Description == "Juneteenth"));
            edit = await Phone.ShownAs<HolidayAddEdit>();
            edit.Descendants().OfType<Editor>().Single().Text = "Juneteenth (observed)";
            edit.Named<DatePicker>("dtpDate").Date = new DateTime(Today.Year, 6, 20);
            Click(edit, "BtnUpdate");
            Assert.Equal("Successfully Updated", await Alert(2));
            // 961 is the seeded holiday that was tapped as Juneteenth.
            var stored = api.Store.Holidays.Single(h => h.HolidayId == 961);
            Assert.Equal(("Juneteenth (observed)", new DateTime(Today.Year, 6, 20), 1), (stored.Description, stored.HolidayDate, stored.UpdatedById));

            list.Named<RadListView>("listView").SendItemTapped(await Item<Holiday>(list, h => h.Description == "Labor Day"));
            Click(await Phone.ShownAs<HolidayAddEdit>(), "BtnDelete");
            Assert.Equal("Holiday Deleted", await Alert(3));
            // Compared in text order, because the changed date and the new holiday change the
            // list's date order.
            await Phone.Until(() => Names().OrderBy(d => d).SequenceEqual(new[] { "Independence Day", "Juneteenth (observed)", "Staff Day" }), "the holidays after the changes");

            await list.Navigation.PopAsync();
            var entry = await Entry(calendar.Named<RadCalendar>("calendar"), "Staff Day");
            // The holiday added without picking a date lands on today, and the calendar shows it
            // as an all-day Holiday entry.
            Assert.Equal(("Holiday", Today, true), (entry.Title, entry.StartDate, entry.IsAllDay));
        }

        [Fact]
        public async Task ACalendarThatCannotLoadAlertsOrGoesBackToLogin()
        {
            await using var api = await TestApi.StartAsync();
            var home = await Phone.SignIn("admin", "admin123");

            // Port 1 on loopback accepts no connection, so loading the calendar fails and brings
            // up the connection alert. RestClient._apiUrl is static, so it is set back to this
            // test's server before the second tap.
            RestClient._apiUrl = "http://127.0.0.1:1/";
            home.Named<Image>("imgCalendar").Tap();
            Assert.Equal("please check your internet connection and try again", await Alert(0));
            await (await Phone.ShownAs<CalendarMain>()).Navigation.PopAsync();

            RestClient._apiUrl = api.Url;
            api.Store.Fault = true;
            home.Named<Image>("imgCalendar").Tap();
            // A server fault sends the app back to the Login page instead of alerting, and neither
            // failure may leave a crash behind.
            await Phone.Until(() => Application.Current.MainPage is Login, "the Login page");
            Assert.Empty(Phone.Crashes);
        }

        private static async Task<Page> OpenCalendar(string user, string password)
        {
            var home = await Phone.SignIn(user, password);
            if (home is PageHome)
            {
                home.Named<Image>("imgCalendar").Tap();
                return await Phone.ShownAs<CalendarMain>();
            }
            // Otherwise MainPage is a NavigationPage whose root is the FrmHome tabs. Selecting the
            // tab titled Calendar shows CalendarEvent.
            var tabs = (FrmHome)((NavigationPage)Application.Current.MainPage).RootPage;
            tabs.CurrentPage = tabs.Children.Single(c => c.Title == "Calendar");
            return await Phone.ShownAs<CalendarEvent>();
        }

        // The user opens the "Records" popup and taps one of its items.
        private static void Records(Page calendar, string item)
        {
            calendar.Descendants().OfType<Button>().Single(b => b.Text == "Records").SendClicked();
            var popup = calendar.Named<RadPopup>("popup");
            Assert.True(popup.IsOpen);
            // The popup's items are Labels, so they are tapped rather than clicked.
            popup.Descendants().OfType<Label>().Single(l => l.Text == item).Tap();
        }

        // The licensee opens the calendar and one of its record lists.
        private static async Task<(Page, T)> OpenRecords<T>(string item) where T : Page
        {
            var calendar = await OpenCalendar("licensee", "licensee123");
            Records(calendar, item);
            return (calendar, await Phone.ShownAs<T>());
        }

        private static void Click(Page page, string button) => page.Named<RadButton>(button).SendClicked();

        /// <summary>
        /// seen is the number of alerts already raised in this test, so the first alert is 0.
        /// </summary>
        private static async Task<string> Alert(int seen) => (await Phone.AlertAfter(seen)).Message;

        private static async Task<Appointment> Entry(RadCalendar calendar, string detail)
        {
            // Polls, because entries arrive asynchronously after the calendar opens or its display
            // date changes.
            await Phone.Until(() => calendar.Appointments.Any(a => a.Detail == detail), detail + " in the calendar");
            return (Appointment)calendar.Appointments.First(a => a.Detail == detail);
        }

        /// <summary>
        /// Gives title, description, start and end in that order, matching the expected arrays.
        /// </summary>
        private static IEnumerable<string> Shown(ViewAppointment view) => new[] { "lblTitle", "lblDescription", "lblStart", "lblEnd" }.Select(n => view.Named<Label>(n).Text);

        // The user picks the choice the picker shows with this text.
        private static void Choose(Page page, string picker, string text)
        {
            var control = page.Named<Picker>(picker);
            // IndexOf gives -1 for a text the picker does not offer, which leaves nothing
            // selected.
            control.SelectedIndex = control.Items.IndexOf(text);
        }

        private static string Picked(Page page, string picker)
        {
            var control = page.Named<Picker>(picker);
            // Gives null when nothing is selected, so Picked can be compared directly with a name.
            return control.SelectedIndex < 0 ? null : control.Items[control.SelectedIndex];
        }

        // What the list's rows show. There is no UI thread here: a read that meets a rebuild counts as not loaded yet.
        private static List<T> Items<T>(Page page)
        {
            try
            {
                // Null row slots are skipped, and only rows whose binding context is a T are kept.
                return page.Named<RadListView>("listView").LogicalChildren.Where(r => r != null).Select(r => r.BindingContext).OfType<T>().ToList();
            }
            catch (InvalidOperationException)
            {
                return new List<T>();
            }
        }

        private static async Task<T> Item<T>(Page page, Func<T, bool> match)
        {
            // Waits until a matching row exists, then reads the rows again and returns the first
            // match.
            await Phone.Until(() => Items<T>(page).Any(match), "the row");
            return Items<T>(page).First(match);
        }
    }
}
