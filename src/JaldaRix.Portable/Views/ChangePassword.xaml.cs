/*
 * A password-change page checks its three entry fields, then asks the user data service to change
 * the password for the user id it was built with, and shows the reply. The checks run in a fixed
 * order, and the first one that fails ends the attempt with an alert about that field.
 */
using JaldaRix.Core.Service;
using RestSharp.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        UserDataService _userDataService = new UserDataService();
        /// <summary>
        /// Set once by the constructor and sent with every change request.
        /// </summary>
        int _userId = 0;
        public ChangePassword(int userId)
        {
            InitializeComponent();
            _userId = userId;
        }

        async void SubmitChangePassword_Clicked(object sender, System.EventArgs e)
        {
            if (TxtCurrentPassword.Text.HasValue())
            {
                if (TxtNewPassword.Text.HasValue())
                {
                    // This runs before the confirm field is checked, so reusing the current
                    // password is reported even when confirm is empty.
                    if (TxtCurrentPassword.Text == TxtNewPassword.Text)
                    {
                        await DisplayAlert("", "New Password should not be the same as Current Password", "OK");
                        return;
                    }

                    if (TxtConfirmPassword.Text.HasValue())
                    {
                        if (TxtConfirmPassword.Text != TxtNewPassword.Text)
                        {
                            await DisplayAlert("", "Confirm Password should be the same as New Password", "OK");
                        }
                        else
                        {
                            var newPass = TxtNewPassword.Text;
                            var curPass = TxtCurrentPassword.Text;
                            // The new password is passed before the current one. Task.Run runs the
                            // service call on a thread-pool thread so the UI thread is not
                            // blocked.
                            var msg = await Task.Run(() => { return _userDataService.GetUserChangePass(_userId, newPass, curPass); });

                            // The service's returned text is shown exactly as it comes back.
                            await DisplayAlert("", msg, "OK");
                        }
                    }
                    else
                    {
                        await DisplayAlert("", "Confirm Password should not be empty", "OK");
                    }
                }
                else
                {
                    await DisplayAlert("", "New Password should not be empty", "OK");
                }
            }
            else
            {
                await DisplayAlert("", "Current Password should not be empty", "OK");
            }
        }
    }
}
