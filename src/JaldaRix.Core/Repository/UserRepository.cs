/*
 * Calls the user endpoints of the web API for password reset, login and password change. Each call
 * encrypts its text arguments with CryptoEngine.EncryptQueryString and places them in the URL
 * path. The first two calls go through the shared RestClient instance, while the password change
 * builds its own HttpClient with the bearer token and base URL from BaseRepository. Responses are
 * read as text and matched against the substring "error" to detect failure.
 */
using System.Threading.Tasks;
using System.Net.Http;

namespace JaldaRix.Core.Repository
{
    public class UserRepository : BaseRepository
    {        


        /// <summary>
        /// Public and shared across calls: every login replaces it with the newly deserialized
        /// user.
        /// </summary>
        public Model.User _user = new Model.User();       

        public UserRepository()
        {
        }

        /// <summary>
        /// Returns the raw response body unchanged, whether the server reports success or error.
        /// </summary>
        public async Task<string> ForgotPassword(string username)
        {
            Helpers.CryptoEngine cipher = new Helpers.CryptoEngine();

            // The username is encrypted before it goes into the URL path.
            username = cipher.EncryptQueryString(username);

            var response = await Helpers.RestClient.GetClientInstance().GetAsync($"api/User/ForgotPassword/{username}");
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Login: the encrypted username and password go in the path, and the JSON reply becomes
        /// the User object returned.
        /// </summary>
        public async Task<Model.User> GetByUsernameAndPassword(string username, string password)
        {
            try
            {
                Helpers.CryptoEngine cipher = new Helpers.CryptoEngine();

                username = cipher.EncryptQueryString(username);
                password = cipher.EncryptQueryString(password);

                var response = await Helpers.RestClient.GetClientInstance().GetAsync($"api/User/GetByUsernameAndPasswordEmployee/{username}/{password}");
                var json = await response.Content.ReadAsStringAsync();

                // Deserializes before checking for "error", so an error reply still yields a User
                // object, which is then tagged.
                _user = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.User>(json);

                // Any reply containing the substring "error" sets LoginStatus to "error"; callers
                // tell failure from success by that field.
                if (json.Contains("error"))
                {
                    _user.LoginStatus = "error";
                    return _user;
                }

                return _user;
            }
            catch (System.Exception ex)
            {
                // Rethrows as a plain System.Exception carrying only the message, so the original
                // exception type and stack trace do not reach the caller.
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Changes the password for userId and returns the server's string reply, or null when the
        /// reply contains "error".
        /// </summary>
        public async Task<string> GetUserChangePass(int userId, string newPass, string curPass)
        {
            // Uses a new HttpClient for each call, disposed at the end of the using block, rather
            // than the shared RestClient.
            using (var httpClient = new HttpClient())
            {
                // BaseRepository._token must already hold a token, since it is sent as the Bearer
                // credential.
                httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", BaseRepository._token);                

                HttpResponseMessage response = new HttpResponseMessage();
                Helpers.CryptoEngine cipher = new Helpers.CryptoEngine();

                // The path is built as base URL, user id, encrypted new password, then encrypted
                // current password; the server route expects that order.
                response = await httpClient.GetAsync(_baseUrl + "api/User/GetUserChangePass/" + userId.ToString() + "/" + cipher.EncryptQueryString(newPass) + "/" + cipher.EncryptQueryString(curPass));

                var json = await response.Content.ReadAsStringAsync();

                if (json.Contains("error"))
                {
                    return null;
                }
                // The body is parsed as a JSON string literal, so a quoted reply like "\"ok\""
                // comes back as ok.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<string>(json);

            }
        }
    }
}
