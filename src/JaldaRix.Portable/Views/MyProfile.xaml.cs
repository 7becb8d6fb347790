/*
 * Shows the signed-in user's caregiver profile and handles the page's buttons. The constructor
 * reads "UserId" and "Role" from Application.Current.Properties. It starts LoadData to fill the
 * labels and shows the switch button for some roles. Log off and switch admin replace
 * Application.Current.MainPage outright. Change password goes through the PushPage delegate, which
 * the hosting page supplies. Closing pops this page off the modal stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Service;
using RestSharp.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfile : ContentPage
    {
        /// <summary>
        /// Stays 0 when no "UserId" property exists, which skips loading and makes the
        /// change-password button do nothing.
        /// </summary>
        private int _userId;
        private GenericPersonnelDataService _genericPersonnelDataService = new GenericPersonnelDataService();

        /// <summary>
        /// Assigned by the host to push a page; while null, NavigateToPage does nothing.
        /// </summary>
        public Action<ContentPage> PushPage;
        public MyProfile()
        {
            InitializeComponent();
            if (Application.Current.Properties.ContainsKey("UserId"))
            {
                _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
                // Not awaited, so the constructor returns before the labels are filled.
                LoadData(_userId);
            }

            var roleName = Application.Current.Properties["Role"].ToString();
            // Case-insensitive substring test, so a role such as "FacilityAdmin" or
            // "SeniorLicensee" shows the button.
            BtnSwitchAdmin.IsVisible = roleName.ToLower().Contains("licensee") ||
                                       roleName.ToLower().Contains("facilityadmin") ||
                                       roleName.ToLower().Contains("franchisee");

        }

        private async void LoadData(int userId)
        {
            if (userId > 0)
            {

                // The service call runs on a thread-pool thread; the label updates after the await
                // resume on the calling context.
                var curCaregiver = await Task.Run(() => _genericPersonnelDataService.GetCaregiverDetails(userId));

                if (curCaregiver != null)
                {
                    lblUserName.Text = curCaregiver.FirstName.ToUpper() + " " + curCaregiver.LastName.ToUpper();
                    // City, State and ZipCode each get a ", " prefix only when HasValue is true;
                    // Address "12 Main", City "Reno", empty State and ZipCode gives "12 Main,
                    // Reno".
                    lblUserAddress.Text = curCaregiver.Address + (curCaregiver.City.HasValue() ? ", " + curCaregiver.City : string.Empty) + (curCaregiver.State.HasValue() ? ", " + curCaregiver.State : string.Empty) + (curCaregiver.ZipCode.HasValue() ? ", " + curCaregiver.ZipCode : string.Empty);
                    lblUserAge.Text = curCaregiver.Age;
                    lblUserBirthDate.Text = curCaregiver.StrBirthDate;
                    lblUserCellPhone.Text = curCaregiver.CellPhone;
                    lblUserDriversLicense.Text = curCaregiver.DriversLicenseNo;
                    lblUserEmail.Text = curCaregiver.Email;
                    lblUserSSS.Text = curCaregiver.SSSNo;
                    lblUserTax.Text = curCaregiver.Tin;
                    imgProfile.Source = ImageSource.FromUri(new Uri(curCaregiver.PublicImagePath));
                }
            }
        }

        private async void OnBtnLogOffClicked(object sender, EventArgs args)
        {
            // Only the token and API URL are cleared; "UserId" and "Role" stay in Properties.
            Application.Current.Properties["AppToken"] = string.Empty;
            Application.Current.Properties["ApiUrl"] = string.Empty;
            Application.Current.MainPage = new Login();
        }

        void NavigateToPage(ContentPage page)
        {
            PushPage?.Invoke(page);
        }

        

        private void ImageButton_OnClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private void BtnChangePassword_Clicked(object sender, EventArgs e)
        {
            if (_userId > 0)
            {
                NavigateToPage(new ChangePassword(_userId));
            }
        }

        private void BtnSwitchAdmin_OnClicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new JaldaRix.Portable.Franchisee.MstrPageFranchisee();
        }
    }
}
