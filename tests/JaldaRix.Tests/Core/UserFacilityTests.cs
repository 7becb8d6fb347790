/*
 * Checks sign-in, forgotten and changed passwords, and the user's facilities with the default one,
 * against a test API started for each test. Sign-in tells a refused password (null) apart from a
 * server fault (a user with LoginStatus "error" and UserId 0). The password change passes the
 * signed-in user's ApiToken to Initialize first, and later sign-ins show whether the stored
 * password really changed.
 */
using System.Threading.Tasks;
using JaldaRix.Core.Service;
using JaldaRix.Tests.Support;
using Xunit;

namespace JaldaRix.Tests.Core
{
    // Sign-in, passwords and the user's facilities, through UserDataService and FacilityDataService.
    public class UserFacilityTests
    {
        private readonly UserDataService _users = new UserDataService();
        private readonly FacilityDataService _facilities = new FacilityDataService();

        [Fact]
        public async Task AWrongPasswordGivesNullAndADatabaseFaultGivesLoginStatusError()
        {
            await using var api = await TestApi.StartAsync();

            // A refused password gives null, not a user object, so callers can tell it apart from
            // a fault.
            Assert.Null(await _users.GetByUsernameAndPassword("caregiver", "wrong"));

            api.Store.Fault = true;
            var user = await _users.GetByUsernameAndPassword("caregiver", "caregiver123");
            // A fault still gives an object, so callers must check LoginStatus here, not test for
            // null.
            Assert.Equal("error", user.LoginStatus);
            Assert.Equal(0, user.UserId);
        }

        [Fact]
        public async Task ForgotPasswordIsAnErrorForAnUnknownUserOnly()
        {
            await using var api = await TestApi.StartAsync();

            Assert.Contains("error", await _users.ForgotPassword("nobody"));
            // Success may come back as an empty JSON string, written as two quote marks. Those are
            // removed before checking that nothing is left.
            Assert.Empty((await _users.ForgotPassword("caregiver")).Replace("\"\"", ""));
        }

        [Fact]
        public async Task ChangePasswordRefusesAWrongCurrentPasswordAndTheNewOneThenSignsIn()
        {
            await using var api = await TestApi.StartAsync();
            var user = await _users.GetByUsernameAndPassword("caregiver", "caregiver123");
            // The instance is not kept; the constructor is called only for its effect with the
            // token.
            new Initialize(user.ApiToken);

            Assert.Equal("Current password is incorrect", await _users.GetUserChangePass(user.UserId, "fresh-pass", "wrong"));
            // The refused change must leave the old password in place, so the new one cannot sign
            // in yet.
            Assert.Null(await _users.GetByUsernameAndPassword("caregiver", "fresh-pass"));

            Assert.Equal("Password changed", await _users.GetUserChangePass(user.UserId, "fresh-pass", "caregiver123"));
            Assert.Equal(user.UserId, (await _users.GetByUsernameAndPassword("caregiver", "fresh-pass")).UserId);
            // After the change the old password no longer signs in.
            Assert.Null(await _users.GetByUsernameAndPassword("caregiver", "caregiver123"));
        }

        [Fact]
        public async Task TheUserSeesHisFacilitiesAndTheDefaultOneCanBeSwitched()
        {
            await using var api = await TestApi.StartAsync();
            var user = await _users.GetByUsernameAndPassword("licensee", "licensee123");
            Assert.Equal("licensee", user.Role);
            Assert.Equal("Sunrise Care Home", user.CurrentFacilityName);

            var facilities = await _facilities.GetAllByUser(user.UserId);
            // The expected order puts the facility with id 2 (the one switched to below) first, so
            // the list is not in id order.
            Assert.Equal(new[] { "Maple Grove Residence", "Sunrise Care Home" }, facilities.ConvertAll(f => f.FacilityName));
            var caregiver = await _users.GetByUsernameAndPassword("caregiver", "caregiver123");
            Assert.Single(await _facilities.GetAllByUser(caregiver.UserId));

            // The switch is checked through a fresh sign-in, since that is where the current
            // facility id and name are read.
            await _facilities.SetDefaultFacility(2, user.UserId);
            user = await _users.GetByUsernameAndPassword("licensee", "licensee123");
            Assert.Equal(2, user.CurrentFacilityId);
            Assert.Equal("Maple Grove Residence", user.CurrentFacilityName);
        }
    }
}
