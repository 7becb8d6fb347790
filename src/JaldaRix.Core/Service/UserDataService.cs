/*
 * Forwards login, forgotten-password and password-change calls to one static UserRepository shared
 * by every instance, passing arguments through unchanged and returning its tasks unawaited.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Repository;
using System.Threading.Tasks;

namespace JaldaRix.Core.Service
{
    public class UserDataService
    {
        private static UserRepository _userRepository = new UserRepository();

        public Task<User> GetByUsernameAndPassword(string username, string password)
        {
            return _userRepository.GetByUsernameAndPassword(username, password);
        }
        public Task<string> ForgotPassword(string username)
        {
            return _userRepository.ForgotPassword(username);
        }

        /// <summary>
        /// Argument order is userId, new password, then current password, and the repository call
        /// keeps that order.
        /// </summary>
        public Task<string> GetUserChangePass(int userId, string newPass, string curPass)
        {
            return _userRepository.GetUserChangePass(userId, newPass, curPass);
        }

    }
}
