// Stand-in for the JaldaRix backend (not the real one): api/User (sign-in, forgotten and changed passwords).
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Routes
{
    public static class UserRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var api = app.MapGroup("api/User");

            // User name and password come encrypted; a bad pair answers null.
            api.GetObject("GetByUsernameAndPasswordEmployee/{username}/{password}", (string username, string password) =>
            {
                var account = store.Account(QueryCipher.Decrypt(username) ?? "");
                if (account == null || account.Password != QueryCipher.Decrypt(password))
                {
                    return Reply.Null;
                }
                return Reply.Json(new User
                {
                    UserId = account.UserId,
                    ApiToken = Guid.NewGuid().ToString("N"),
                    Role = account.Role,
                    CurrentFacilityId = account.CurrentFacilityId,
                    CurrentFacilityName = store.Facility(account.CurrentFacilityId)?.FacilityName
                });
            });

            // The password would be e-mailed; here it is only checked that the user exists.
            api.GetText("ForgotPassword/{username}", (string username) =>
                store.Account(QueryCipher.Decrypt(username) ?? "") == null ? Reply.Error("unknown user") : Reply.Ok);

            // The reply is the message the page shows. Both passwords come encrypted.
            api.GetText("GetUserChangePass/{userId}/{newPass}/{curPass}", (int userId, string newPass, string curPass) =>
            {
                (newPass, curPass) = (QueryCipher.Decrypt(newPass), QueryCipher.Decrypt(curPass));
                var account = store.Account(userId);
                if (account == null)
                {
                    return Reply.Error("unknown user");
                }
                if (account.Password != curPass)
                {
                    return Reply.Json("Current password is incorrect");
                }
                account.Password = newPass;
                return Reply.Json("Password changed");
            });
        }
    }
}
