/*
 * Drives the app's Xamarin.Forms pages in-process, mostly against a test API server that each test
 * starts and disposes, and asserts which page is shown, what its labels hold and what the server's
 * store holds afterwards. The tests cover sign-in and restart, Login's password help and
 * show/hide, the admin and caregiver homes, the two profile pages with log off, password change,
 * and facility change. Helpers at the end reach shared screens. FacilityHeader finds the tappable
 * frame on either home, FranchiseeProfile and MeTab open a profile and wait for its name label,
 * and Fill submits the change-password form. State carried from one step to the next lives in
 * Application.Current.Properties and the store, so each test follows a fixed order: sign in, then
 * navigate or relaunch.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Portable;
using JaldaRix.Portable.Franchisee;
using JaldaRix.Portable.Views;
using JaldaRix.Tests.Support;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xunit;

namespace JaldaRix.Tests.Pages
{
    // The start with a stored sign-in, Login's password help, both homes, the profiles, the password
    // change and the facility change.
    public class HomeAndProfileTests
    {
        [Fact]
        public async Task ARestartAfterASignInOpensTheRolesHomeWithoutLogin()
        {
            // Declared with await using so the server is disposed when the test ends; both
            // sign-ins below use it.
            await using var api = await TestApi.StartAsync();
            // Launch with keepProperties: true restarts the app but keeps
            // Application.Current.Properties, so the stored sign-in decides the first page instead
            // of Login.
            await Phone.SignIn("licensee", "licensee123");
            Phone.Launch(keepProperties: true);
            Assert.IsType<PageHome>(await Phone.Settled());

            // A second sign-in replaces the stored one, so the next restart opens the caregiver
            // home, whose first shown page is Residents.
            await Phone.SignIn("caregiver", "caregiver123");
            Phone.Launch(keepProperties: true);
            Assert.IsType<Residents>(await Phone.Settled());
            Assert.Equal("CARLA REYES", (await MeTab()).Named<Label>("lblUserName").Text);
        }

        /// <summary>
        /// The three rows cover a known user, an empty name and a name the server does not know,
        /// and each expects its own alert text.
        /// </summary>
        [Theory]
        [InlineData("licensee", "Your password has been sent to your email")]
        [InlineData("", "Invalid username")]
        [InlineData("nobody", "error sending password")]
        public async Task ForgotPasswordSaysWhetherThePasswordWasSent(string username, string message)
        {
            await using var api = await TestApi.StartAsync();
            Phone.Launch();
            // No sign-in is stored, so the page shown after launch is Login.
            var login = Phone.Shown;

            login.Named<RadEntry>("TxtUsername").Text = username;
            login.Descendants().OfType<Label>().Single(l => l.Text == "Forgot Password?").Tap();

            // The AlertAfter argument counts the alerts already seen in this test, so 0 reads the
            // first alert, 1 the second, and so on.
            Assert.Equal(message, (await Phone.AlertAfter(0)).Message);
            await Phone.Settled();
        }

        [Fact]
        public async Task ASignInWithTheServerDownAlertsAndLiftsTheBusyOverlay()
        {
            // Not declared with await using, because it is disposed by hand before the sign-in.
            var api = await TestApi.StartAsync();
            await api.DisposeAsync(); // the server is down: Core's call throws
            Phone.Launch();
            var login = Phone.Shown;

            login.Named<RadEntry>("TxtUsername").Text = "licensee";
            login.Named<RadEntry>("TxtPassword").Text = "licensee123";
            login.Named<RadButton>("BtnLogin").SendClicked();

            await Phone.AlertAfter(0);
            // Assert.Same checks that the original Login instance is still on screen rather than a
            // new one, after Settled returns.
            Assert.Same(login, await Phone.Settled());
        }

        [Fact]
        public void ShowAndHideTogglesThePassword()
        {
            // No server is started, because only the entry's masking and the button's caption are
            // checked.
            Phone.Launch();
            var login = Phone.Shown;
            var password = login.Named<RadEntry>("TxtPassword");
            var button = login.Named<RadButton>("btnShowPass");

            // Each click flips both values, so two clicks return to masked with the caption show.
            button.SendClicked();
            Assert.False(password.IsPassword);
            Assert.Equal("hide", button.Text);

            button.SendClicked();
            Assert.True(password.IsPassword);
            Assert.Equal("show", button.Text);
        }

        [Fact]
        public async Task TheFranchiseeHomesTilesAndMenuOpenTheirPages()
        {
            await using var api = await TestApi.StartAsync();
            // The long name shows how the home header shortens it: upper case, the first 27
            // characters (through the space after NORTH), then three dots.
            api.Store.Facility(1).FacilityName = "Sunrise Care Home of North Fresno";
            var home = await Phone.SignIn("licensee", "licensee123");
            // The admin root is a master-detail page, and every tile pushes onto its Detail
            // navigation stack, which the loop pops.
            var root = (MstrPageFranchisee)Application.Current.MainPage;

            Assert.Equal("SUNRISE CARE HOME OF NORTH ...", home.Named<Label>("lblFacility").Text);
            // Each pair is a tappable view and the page type it must open. The facility header is
            // the frame around the name label, not an Image.
            var tiles = new (View Tile, Type Page)[]
            {
                (FacilityHeader(home), typeof(PageFranFacilityChange)),
                (home.Named<Image>("imgResidents"), typeof(PageFranResidents)),
                (home.Named<Image>("imgPersonnels"), typeof(PageFranPersonnels)),
                (home.Named<Image>("imgReports"), typeof(Portable.Incident.IncidentList)),
                (home.Named<Image>("imgResidentsInactive"), typeof(PageFranResidentsInactive)),
                (home.Named<Image>("imgAppointment"), typeof(Portable.AppointmentPages.AppointmentList)),
                (home.Named<Image>("imgCalendar"), typeof(Portable.Events.CalendarMain)),
                (home.Named<Image>("imgEvent"), typeof(Portable.EventPages.EventList)),
            };
            // For each tile the loop waits until that page type is shown with rows or calendar
            // events, lets it settle, then pops back so the next tile is tapped from the home.
            foreach (var (tile, page) in tiles)
            {
                tile.Tap();
                await Phone.Until(() => page.IsInstanceOfType(Phone.Shown) && ShowsData(Phone.Shown), "a " + page.Name + " with data");
                await Phone.Settled();
                await root.Detail.Navigation.PopAsync();
            }

            // Choosing Home from the menu after the profile must show a new PageHome instance and
            // leave exactly one page in the detail stack.
            await FranchiseeProfile();
            ChooseFromMenu(root, "Home");
            Assert.NotSame(home, await Phone.ShownAs<PageHome>());
            Assert.Single(root.Detail.Navigation.NavigationStack);
        }

        [Fact]
        public async Task TheCaregiverHomesTabsEachLoadTheirDataWhenShown()
        {
            await using var api = await TestApi.StartAsync();
            await Phone.SignIn("caregiver", "caregiver123");
            // The caregiver root is a NavigationPage wrapping the tabbed FrmHome. Its Children are
            // selected below by index 1 to 3 (calendar, activity, Me).
            var home = (FrmHome)((NavigationPage)Application.Current.MainPage).RootPage;

            // The first tab is shown at sign-in, so its list can be checked as soon as the page
            // settles.
            var residents = (Residents)await Phone.Settled();
            Assert.NotEmpty(Items<FacilityResident>(residents.Named<RadListView>("listView")));

            // Each tab is selected first and its controls are read afterwards, with waits where
            // the data arrives later, so the test sees loading on show.
            home.CurrentPage = home.Children[1];
            var calendar = Phone.Shown.Named<RadCalendar>("calendar");
            await Phone.Until(() => calendar.Appointments.Any(), "this month's events");

            home.CurrentPage = home.Children[2];
            var activity = await Phone.ShownAs<FacilityActivity>();
            Assert.Equal("Sunrise Care Home", activity.Named<Label>("lblFacilityName").Text);
            Assert.NotEmpty(Items<FacilityDailyActivity>(activity.Named<RadListView>("listDone")));

            home.CurrentPage = home.Children[3];
            var profile = await Phone.ShownAs<MyProfile>();
            // The name is filled in asynchronously, so the test waits for it instead of reading it
            // once.
            await Phone.Until(() => profile.Named<Label>("lblUserName").Text == "CARLA REYES", "the caregiver's name");
        }

        [Fact]
        public async Task BothProfilesShowThePersonAndLogOffToLogin()
        {
            await using var api = await TestApi.StartAsync();
            // The franchisee account reaches its profile through the admin menu, not a tab.
            await Phone.SignIn("franchisee", "franchisee123");
            var profile = await FranchiseeProfile();
            Assert.Equal("FRANK MORALES", profile.Named<Label>("lblUserName").Text);
            Assert.Equal("frank.morales@sunrisecare.example", profile.Named<Label>("lblUserEmail").Text);
            Assert.Equal("102 Elm Street, Clovis, California, 93612", profile.Named<Label>("lblUserAddress").Text);
            // Log off is checked on both profile pages, then the second role signs in on the same
            // server.
            LogOffAndRestart(profile);

            await Phone.SignIn("caregiver", "caregiver123");
            var me = await MeTab();
            Assert.Equal("CARLA REYES", me.Named<Label>("lblUserName").Text);
            Assert.Equal("559-555-0104", me.Named<Label>("lblUserCellPhone").Text);
            LogOffAndRestart(me);
        }

        [Fact]
        public async Task OnlyAnAdminOnTheCaregiverHomeCanSwitchToTheAdminView()
        {
            await using var api = await TestApi.StartAsync();
            // Login sends an admin to the admin home; a user who is both reaches the caregiver home on a
            // restart, where OnStart tests the caregiver roles last.
            api.Store.Account(3).Role = "facilityadmin,caregiver";
            // A caregiver-only account never sees the switch button.
            await Phone.SignIn("caregiver", "caregiver123");
            Assert.False((await MeTab()).Named<RadButton>("BtnSwitchAdmin").IsVisible);

            // The admin's sign-in is stored, and the relaunch with kept properties brings the
            // caregiver home, where the button is visible.
            await Phone.SignIn("admin", "admin123");
            Phone.Launch(keepProperties: true);
            await Phone.Settled();
            (await MeTab()).Named<RadButton>("BtnSwitchAdmin").SendClicked();

            // The switch replaces MainPage itself with the master-detail admin root, which then
            // shows PageHome.
            Assert.IsType<MstrPageFranchisee>(Application.Current.MainPage);
            await Phone.ShownAs<PageHome>();
        }

        [Fact]
        public async Task AChangedPasswordSignsInAfterTheServerRefusedAWrongCurrentOne()
        {
            await using var api = await TestApi.StartAsync();
            await Phone.SignIn("caregiver", "caregiver123");
            (await MeTab()).Named<RadButton>("BtnChangePassword").SendClicked();
            var page = await Phone.ShownAs<ChangePassword>();

            // The first submission uses a wrong current password, and the server's refusal is
            // alert 0.
            Fill(page, "wrong", "Pine#2025/b?", "Pine#2025/b?");
            Assert.Equal("Current password is incorrect", (await Phone.AlertAfter(0)).Message);
            // The same page is filled again, and its success message is the second alert, hence
            // AlertAfter(1).
            Fill(page, "caregiver123", "Pine#2025/b?", "Pine#2025/b?");
            Assert.Equal("Password changed", (await Phone.AlertAfter(1)).Message);

            // Account 4 is the caregiver in the store. The saved password must match, and signing
            // in with it must land on Residents.
            Assert.Equal("Pine#2025/b?", api.Store.Account(4).Password);
            Assert.IsType<Residents>(await Phone.SignIn("caregiver", "Pine#2025/b?"));
            await MeTab();
        }

        /// <summary>
        /// Each row breaks one rule of the form, in the order the messages list them. The unchanged
        /// stored password of account 2 shows that no change reached the store.
        /// </summary>
        [Theory]
        [InlineData("", "new1", "new1", "Current Password should not be empty")]
        [InlineData("franchisee123", "", "", "New Password should not be empty")]
        [InlineData("franchisee123", "franchisee123", "franchisee123", "New Password should not be the same as Current Password")]
        [InlineData("franchisee123", "new1", "", "Confirm Password should not be empty")]
        [InlineData("franchisee123", "new1", "new2", "Confirm Password should be the same as New Password")]
        public async Task ChangePasswordRefusesIncompleteFormsWithoutAskingTheServer(string current, string fresh, string confirm, string message)
        {
            await using var api = await TestApi.StartAsync();
            await Phone.SignIn("franchisee", "franchisee123");
            (await FranchiseeProfile()).Named<RadButton>("BtnChangePassword").SendClicked();

            Fill(await Phone.ShownAs<ChangePassword>(), current, fresh, confirm);

            Assert.Equal(message, (await Phone.AlertAfter(0)).Message);
            Assert.Equal("franchisee123", api.Store.Account(2).Password);
        }

        [Fact]
        public async Task AnAdminChangesFacilityAndTheRebuiltHomeListsItsResidents()
        {
            await using var api = await TestApi.StartAsync();
            var home = await Phone.SignIn("licensee", "licensee123");
            // The header opens the chooser, which must list the admin's two facilities in the
            // asserted order.
            FacilityHeader(home).Tap();
            var change = await Phone.ShownAs<PageFranFacilityChange>();
            var list = change.Named<RadListView>("listView");
            Assert.Equal(new[] { "Maple Grove Residence", "Sunrise Care Home" }, Items<Facility>(list).Select(f => f.FacilityName));

            // The first listed facility, id 2 per the asserts below, is chosen by raising
            // ItemTapped on the list.
            list.SendItemTapped(Items<Facility>(list).First());

            var newHome = await Phone.ShownAs<PageHome>();
            Assert.Equal("MAPLE GROVE RESIDENCE", newHome.Named<Label>("lblFacility").Text);
            // Both the server's account and the app's FacilityId property must hold 2, and the
            // residents opened from the new home must all belong to facility 2.
            Assert.Equal(2, api.Store.Account(1).CurrentFacilityId);
            Assert.Equal(2, Application.Current.Properties["FacilityId"]);
            newHome.Named<Image>("imgResidents").Tap();
            var residents = Items<FacilityResident>((await Phone.ShownAs<PageFranResidents>()).Named<RadListView>("listView"));
            Assert.NotEmpty(residents);
            Assert.All(residents, r => Assert.Equal(2, r.FacilityId));
        }

        [Fact]
        public async Task AFacilityListTheServerCannotGiveSendsTheUserToLogin()
        {
            await using var api = await TestApi.StartAsync();
            var home = await Phone.SignIn("licensee", "licensee123");
            // With the store set to fail, the facility list cannot load after the tap, and the app
            // must end on Login.
            api.Store.Fault = true;

            FacilityHeader(home).Tap();

            await Phone.ShownAs<Login>();
        }

        [Fact]
        public async Task ACaregiverChangesFacilityAndTheRebuiltHomeListsItsResidents()
        {
            await using var api = await TestApi.StartAsync();
            // The caregiver is given facility 2 as well, so the chooser has another facility to
            // offer.
            api.Store.Account(4).FacilityIds.Add(2);
            var residents = await Phone.SignIn("caregiver", "caregiver123");
            FacilityHeader(residents).Tap();
            var list = (await Phone.ShownAs<PageFacilities>()).Named<RadListView>("listView");

            list.SendItemTapped(Items<Facility>(list).Single(f => f.FacilityId == 2));

            // The home is rebuilt, so the wait is for a Residents instance other than the one
            // shown after sign-in.
            await Phone.Until(() => Phone.Shown is Residents && Phone.Shown != residents, "the rebuilt home");
            var shown = Items<FacilityResident>((await Phone.Settled()).Named<RadListView>("listView"));
            Assert.NotEmpty(shown);
            Assert.All(shown, r => Assert.Equal(2, r.FacilityId));
            // The app stores the chosen facility's name in Properties, and the server stores its
            // id on account 4.
            Assert.Equal("Maple Grove Residence", Application.Current.Properties["FacilityName"]);
            Assert.Equal(2, api.Store.Account(4).CurrentFacilityId);
            // Opening the Me tab confirms that the rebuilt root is still the caregiver's tabbed
            // home.
            await MeTab();
        }

        // A list with rows or a calendar with events: the page has loaded.
        private static bool ShowsData(Page page) =>
            page.Descendants().OfType<RadListView>().Any(l => l.ItemsSource?.Cast<object>().Any() == true)
            || page.Descendants().OfType<RadCalendar>().Any(c => c.Appointments.Any());

        // The tappable frame around the facility's name on a home page.
        private static View FacilityHeader(Page home) => (View)home.Named<Label>("lblFacility").Parent.Parent;

        /// <summary>
        /// Raises ItemSelected with the drawer entry whose Title matches. Single throws if that
        /// title is missing or repeated.
        /// </summary>
        private static void ChooseFromMenu(MstrPageFranchisee root, string title)
        {
            var menu = root.Named<ListView>("navigationDrawerList");
            menu.SendItemSelected(menu.ItemsSource.Cast<MasterPageList>().Single(i => i.Title == title));
        }

        // The admin menu's My Profile, once it shows the person.
        private static async Task<PageFranchiseeProfile> FranchiseeProfile()
        {
            ChooseFromMenu((MstrPageFranchisee)Application.Current.MainPage, "My Profile");
            var profile = await Phone.ShownAs<PageFranchiseeProfile>();
            // The page appears before its data, and a null name label means the profile has not
            // loaded yet.
            await Phone.Until(() => profile.Named<Label>("lblUserName").Text != null, "the profile");
            return profile;
        }

        // The caregiver home's Me tab, once it shows the person.
        private static async Task<MyProfile> MeTab()
        {
            var home = (FrmHome)((NavigationPage)Application.Current.MainPage).RootPage;
            // The tab is chosen by title, so this does not depend on tab order.
            home.CurrentPage = home.Children.Single(c => c.Title == "Me");
            var profile = (MyProfile)home.CurrentPage;
            await Phone.Until(() => profile.Named<Label>("lblUserName").Text != null, "the profile");
            return profile;
        }

        // Log off shows Login and forgets the sign-in: a restart shows Login again.
        private static void LogOffAndRestart(Page profile)
        {
            profile.Named<RadButton>("BtnLogOff").SendClicked();
            Assert.IsType<Login>(Application.Current.MainPage);
            // Log off leaves the token as an empty string rather than removing the key, and the
            // restart with kept properties must still show Login.
            Assert.Equal("", Application.Current.Properties["AppToken"]);
            Phone.Launch(keepProperties: true);
            Assert.IsType<Login>(Application.Current.MainPage);
        }

        /// <summary>
        /// Fills the three password fields and clicks the form's submit button, which on
        /// ChangePassword carries the name BtnLogOff.
        /// </summary>
        private static void Fill(Page page, string current, string fresh, string confirm)
        {
            page.Named<RadEntry>("TxtCurrentPassword").Text = current;
            page.Named<RadEntry>("TxtNewPassword").Text = fresh;
            page.Named<RadEntry>("TxtConfirmPassword").Text = confirm;
            page.Named<RadButton>("BtnLogOff").SendClicked();
        }

        /// <summary>
        /// Returns an empty array while ItemsSource is null, so asserts on an unloaded list see no
        /// items instead of throwing.
        /// </summary>
        private static T[] Items<T>(RadListView list) => list.ItemsSource?.Cast<T>().ToArray() ?? Array.Empty<T>();
    }
}
