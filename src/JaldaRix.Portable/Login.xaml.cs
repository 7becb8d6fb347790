/*
 * Drives the login page: it checks the entered credentials, looks up the user on a background
 * thread, and then routes the app to the franchisee or caregiver start page based on the user's
 * role. On success, the session values (token, facility, role, ids, API URL) go into
 * Application.Current.Properties for later pages to read. A forgot-password tap and show/hide
 * password buttons finish the page, and every long step is wrapped in the busy indicator.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using JaldaRix.Core.Service;
using JaldaRix.Portable.Franchisee;
using Application = Xamarin.Forms.Application;
using JaldaRix.Core.Model;

namespace JaldaRix.Portable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        /// <summary>
        /// Write-only flag that shows and starts the busy indicator together, or hides it, so the
        /// two never get out of step.
        /// </summary>
        private bool _isLoading
        {
            set
            {
                BusyIndicator.IsBusy = value;
                BusyIndicator.IsVisible = value;
            }
        }
        FacilityDataService _facilityDataService = new FacilityDataService();
        UserDataService _userDataService = new UserDataService();
        FacilityResidentDataService _facilityResidentDataService = new FacilityResidentDataService();
        FacilityResidentDataService _dataService = new FacilityResidentDataService();
        public Login()
        {
            
            InitializeComponent();                                   
            // Built with an empty string before anyone has logged in; a successful login builds it
            // again with the user's API token.
            new Initialize(String.Empty);
            LoadData();
        }

        private async void LoadData()
        {
            
        }
        private async void OnBtnLoginClicked(object sender, EventArgs args)
        {
            try
            {
                string username = this.TxtUsername.Text;
                string password = this.TxtPassword.Text;

                // Checked before the busy indicator is shown, so an empty field only raises the
                // alert.
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                {
                    await DisplayAlert("", "Invalid username or Password", "OK");
                    _isLoading = false;
                    return;
                }
                _isLoading = true;
                // use Task.Run so it doesnt lock up on older android
                var user = await Task.Run(() =>
                {
                    return _userDataService.GetByUsernameAndPassword(username, password);
                });
                // A null lookup result is reported as bad credentials, the same as a zero or
                // negative UserId below.
                if (user == null)
                {
                    await DisplayAlert("", "Invalid username or Password!", "OK");
                    _isLoading = false;
                    return;
                }

                // A positive UserId is what marks a successful login; anything else falls to the
                // LoginStatus check.
                if (user.UserId > 0)
                {
                    new Initialize(user.ApiToken);

                    // These keys make up the session that other pages read, so they must be set
                    // before MainPage is replaced.
                    Application.Current.Properties["AppToken"] = user.ApiToken;
                    Application.Current.Properties["FacilityName"] = user.CurrentFacilityName;
                    Application.Current.Properties["FacilityId"] = user.CurrentFacilityId;
                    // Franchisee = FacilityAdmin/Licensee
                    // Caregiver =  HabilitationWorker/Relief Caregiver
                    Application.Current.Properties["Role"] = user.Role;
                    Application.Current.Properties["FacilityResidentId"] = user.FacilityResidentId;
                    Application.Current.Properties["UserId"] = user.UserId;                    
                    Application.Current.Properties["ApiUrl"] = JaldaRix.Core.Helpers.RestClient._apiUrl;
                    
                    // Matching is case-insensitive and by substring, and franchisee roles are
                    // tested first. For example, "ReliefCaregiver" lowercases to
                    // "reliefcaregiver", fails all three tests here, then matches "caregiver"
                    // below.
                    if (user.Role.ToLower().Contains("licensee")
                        || user.Role.ToLower().Contains("facilityadmin")
                        || user.Role.ToLower().Contains("franchisee"))
                    {
                        // Replacing MainPage discards this page, so the busy indicator is not
                        // turned off before returning.
                        Xamarin.Forms.Application.Current.MainPage = new MstrPageFranchisee();
                        return;
                    }
                    else if (user.Role.ToLower().Contains("caregiver") || user.Role.ToLower().Contains("habilitationworker") || user.Role.ToLower().Contains("reliefcaregiver"))
                    {
                        Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new FrmHome());   
                        return;
                    }
                    else
                    {
                        await DisplayAlert("", "unable to login, invalid user role", "OK");
                        _isLoading = false;
                        return;
                    }

                }
                else
                {
                    // A LoginStatus of "error" marks a connection failure rather than wrong
                    // credentials, and gets its own message.
                    if (user.LoginStatus == "error")
                    {
                        var errorMsg = "Unable to connect to database, please contact systems administrator";
                        await DisplayAlert("", errorMsg, "OK");
                        _isLoading = false;
                        return;
                    }
                    await DisplayAlert("", "Invalid username or Password...", "OK");
                    _isLoading = false;
                    return;
                }
                _isLoading = false;
            }
            catch (Exception ex)
            {
                // Any exception from the lookup or navigation is shown in full, and the indicator
                // is reset so the page stays usable.
                await DisplayAlert("", ex.ToString(), "OK");
                _isLoading = false;
            }
        }

        /// <summary>
        /// Handles the forgot-password tap, which needs only the username field.
        /// </summary>
        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            var username = this.TxtUsername.Text;
            if (string.IsNullOrEmpty(username))
            {
                await DisplayAlert("", "Invalid username", "OK");
                return;
            }

            _isLoading = true;
            // use Task.Run so it doesnt lock up on older android
            var result = await Task.Run(() =>
            {
                return _userDataService.ForgotPassword(username);
            });
            // Every pair of quote characters is stripped, and any text that remains counts as an
            // error. A reply of exactly two quotes becomes empty and shows the success message.
            if (result.Replace("\"\"", String.Empty).Any())
            {
                await DisplayAlert("", "error sending password", "OK");
            }
            else
            {
                await DisplayAlert("", "Your password has been sent to your email", "OK");
            }
            _isLoading = false;
        }

        /// <summary>
        /// Holds the fields of a token response: its type, lifetime, refresh token and access
        /// token.
        /// </summary>
        public class AuthToken
        {
            public string TokenType { get; set; }

            public int ExpiresIn { get; set; }

            public string RefreshToken { get; set; }

            public string AccessToken { get; set; }
        }

        /// <summary>
        /// Pressing and releasing together reveal the password only while the button is held down.
        /// </summary>
        private void BtnShowPass_OnPressed(object sender, EventArgs e)
        {
            this.TxtPassword.IsPassword = false;
        }

        private void BtnShowPass_OnReleased(object sender, EventArgs e)
        {
            this.TxtPassword.IsPassword = true;
        }


        /// <summary>
        /// The button's own text holds the toggle state: "show" reveals the password and switches
        /// the label to "hide", and any other text masks it again.
        /// </summary>
        private void BtnShowPass_OnClicked(object sender, EventArgs e)
        {
            if (btnShowPass.Text == "show")
            {
                btnShowPass.Text = "hide";
                TxtPassword.IsPassword = false;
                return;
            }
            btnShowPass.Text = "show";
            TxtPassword.IsPassword = true;
        }
    }
}
