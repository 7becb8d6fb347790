/*
 * Plays the user through app start and sign-in: each test starts the test API, launches the app
 * through Phone, fills and clicks the Login controls, then asserts on what Application.Current
 * shows. Bad credentials must raise an alert and keep the very same Login page. A licensee lands
 * on MstrPageFranchisee, whose Detail navigation root is the home. A caregiver lands on a tabbed
 * FrmHome inside a NavigationPage.
 */
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Portable;
using JaldaRix.Portable.Franchisee;
using JaldaRix.Tests.Support;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xunit;

namespace JaldaRix.Tests.Pages
{
    // The start from the Android head and the sign-in on the Login page.
    public class StartAndSignInTests
    {
        [Fact]
        public async Task LaunchingShowsLogin()
        {
            // Awaiting StartAsync resumes the test on the phone's main thread, and await using
            // stops the API when the test ends.
            await using var api = await TestApi.StartAsync();

            Phone.Launch();

            Assert.IsType<Login>(Application.Current.MainPage);
        }

        /// <summary>
        /// The two expected texts differ only by the trailing "!", and Assert.Equal compares them
        /// exactly.
        /// </summary>
        [Theory]
        [InlineData("licensee", "", "Invalid username or Password")]
        [InlineData("licensee", "wrong", "Invalid username or Password!")]
        public async Task ABadSignInAlertsAndStaysOnLogin(string username, string password, string message)
        {
            await using var api = await TestApi.StartAsync();
            Phone.Launch();
            var login = Phone.Shown;

            login.Named<RadEntry>("TxtUsername").Text = username;
            login.Named<RadEntry>("TxtPassword").Text = password;
            login.Named<RadButton>("BtnLogin").SendClicked();

            // The click's handler finishes later, so this waits for the first alert since Launch
            // cleared them.
            Assert.Equal(message, (await Phone.AlertAfter(0)).Message);
            Assert.Same(login, Application.Current.MainPage);
        }

        [Fact]
        public async Task ALicenseeSignsInToTheFranchiseeHomeWithTheFacilityName()
        {
            await using var api = await TestApi.StartAsync();

            var home = await Phone.SignIn("licensee", "licensee123");

            var root = Assert.IsType<MstrPageFranchisee>(Application.Current.MainPage);
            Assert.IsType<PageHome>(home);
            // The returned home must be the detail's root page.
            Assert.Same(home, ((NavigationPage)root.Detail).RootPage);
            Assert.Equal("SUNRISE CARE HOME", home.Named<Label>("lblFacility").Text);
        }

        [Fact]
        public async Task ACaregiverSignsInToTheTabbedHome()
        {
            await using var api = await TestApi.StartAsync();

            await Phone.SignIn("caregiver", "caregiver123");

            var navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            var home = Assert.IsType<FrmHome>(navigation.RootPage);
            Assert.Equal(new[] { "Residents", "Calendar", "Facility", "Me" }, home.Children.Select(c => c.Title));
        }
    }
}
