/*
 * Shows the signed-in user's profile on a Xamarin.Forms page. The constructor reads "UserId" from
 * the application properties, keeps it in _userId and starts LoadData. LoadData fetches the
 * caregiver record and fills the labels and profile image. The log-off handler clears the session
 * properties and swaps in a Login page. The change-password handler uses the stored id.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using JaldaRix.Portable.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranchiseeProfile : ContentPage
    {
        /// <summary>
        /// Stays 0 when no "UserId" property exists, so both LoadData and the change-password
        /// handler then do nothing.
        /// </summary>
        int _userId;

        GenericPersonnelDataService _genericPersonnelDataService = new GenericPersonnelDataService();

        public PageFranchiseeProfile()
        {
            InitializeComponent();

            if (Application.Current.Properties.ContainsKey("UserId"))
            {
                _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);

                // LoadData is async void, so the constructor returns before the data arrives and
                // the labels fill in later.
                LoadData(_userId);
            }
        }

        private async void LoadData(int userId)
        {
            if (userId > 0)
            {
                // Task.Run moves the synchronous service call off the UI thread, and after the
                // await the labels are set back on the UI context.
                GenericPersonnel caregiver = await Task.Run(() => _genericPersonnelDataService.GetCaregiverDetails(userId));

                if (caregiver != null)
                {
                    lblUserName.Text = caregiver.FirstName.ToUpper() + " " + caregiver.LastName.ToUpper();
                    // Empty parts are skipped along with their comma, e.g. Address "12 Main", City
                    // "Cebu", empty State and ZipCode "6000" give "12 Main, Cebu, 6000".
                    lblUserAddress.Text = caregiver.Address +
                                            (!string.IsNullOrEmpty(caregiver.City) ? (", " + caregiver.City) : string.Empty) +
                                            (!string.IsNullOrEmpty(caregiver.State) ? (", " + caregiver.State) : string.Empty) +
                                            (!string.IsNullOrEmpty(caregiver.ZipCode) ? (", " + caregiver.ZipCode) : string.Empty);
                    lblUserAge.Text = caregiver.Age;
                    lblUserBirthDate.Text = caregiver.StrBirthDate;
                    lblUserCellPhone.Text = caregiver.CellPhone;
                    lblUserDriversLicense.Text = caregiver.DriversLicenseNo;
                    lblUserEmail.Text = caregiver.Email;
                    lblUserSSS.Text = caregiver.SSSNo;
                    lblUserTax.Text = caregiver.Tin;
                    imgProfile.Source = ImageSource.FromUri(new Uri(caregiver.PublicImagePath));
                }
            }

        }

        private async void OnBtnLogOffClicked(object sender, EventArgs args)
        {
            // The keys are set to empty strings rather than removed, so they stay present.
            Application.Current.Properties["AppToken"] = string.Empty;

            Application.Current.Properties["ApiUrl"] = string.Empty;


            // Replacing MainPage drops the whole current navigation stack.
            Application.Current.MainPage = new Login();
        }

        public Action<ContentPage> PushPage;
        private void NavigateToPage(ContentPage page)
        {
            // Does nothing when no handler has been assigned to PushPage.
            PushPage?.Invoke(page);
        }

        private void ImageButton_OnClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private async void BtnChangePassword_Clicked(object sender, EventArgs e)
        {
            if (_userId > 0)
            {
                // Pushes onto the detail pane's stack, so the page opens inside the current
                // master-detail layout.
                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new JaldaRix.Portable.Views.ChangePassword(_userId));
            }
        }
    }
}
