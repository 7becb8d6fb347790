/*
 * Chooses the first page when the app starts, using values saved in the application properties. If
 * both a token and an API URL are stored and non-empty, it passes the token to Initialize and
 * picks the page from the stored role; otherwise it shows the login page, as it also does on any
 * exception.
 */
using System;
using JaldaRix.Core.Service;
using JaldaRix.Portable.Franchisee;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }
        protected override void OnStart()
        {
            try
            {
                if (Current.Properties.ContainsKey("AppToken") && Current.Properties.ContainsKey("ApiUrl"))
                {
                    var tokenString = Current.Properties["AppToken"].ToString();
                    var apiUrlString = Current.Properties["ApiUrl"].ToString();

                    if (!string.IsNullOrEmpty(tokenString) && !string.IsNullOrEmpty(apiUrlString))
                    {
                        // The indexer throws when no Role key is stored, which lands in the catch
                        // and shows the login page.
                        object userRole = Current.Properties["Role"];
                        new Initialize(tokenString);
                        // The match is a case-insensitive substring test, so "FacilityAdmin"
                        // becomes "facilityadmin" and opens the franchisee master page.
                        if (userRole.ToString().ToLower().Contains("licensee") || userRole.ToString().ToLower().Contains("facilityadmin") || userRole.ToString().ToLower().Contains("franchisee"))
                        {
                            Current.MainPage = new MstrPageFranchisee();
                        }
                        // This check is separate from the one above, so a role that matches both
                        // lists ends on this navigation page.
                        if (userRole.ToString().ToLower().Contains("caregiver") || userRole.ToString().ToLower().Contains("habilitationworker") || userRole.ToString().ToLower().Contains("reliefcaregiver"))
                        {
                            Current.MainPage = new NavigationPage(new FrmHome());
                        }
                    }
                    else
                    {
                        Current.MainPage = new Portable.Login();
                    }
                }
                else
                {
                    Current.MainPage = new Portable.Login();
                }
            }
            catch
            {
                Current.MainPage = new Portable.Login();
            }


        }

        protected override void OnSleep()
        {

        }

        protected override void OnResume()
        {
        }

    }
}
