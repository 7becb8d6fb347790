/*
 * Shows one resident's name, birth date and age at the top of a hub page, and each tapped image
 * opens a section page (billing, facility, profile, medical, prior address, others, two contacts,
 * insurance) for that same resident. The constructor stores six resident values, and every tap
 * handler passes them unchanged and in the same order to the new page's constructor. Each new page
 * is pushed onto the Detail navigation stack of the app's main page, so the hub stays underneath
 * and back navigation returns to it.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldaRix.Core.Service;
using JaldaRix.Portable.Franchisee.ResidentProfile;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Application = Xamarin.Forms.Application;


namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranResidentEdit : ContentPage
    {
        public Action<ContentPage> PushPage;
        private ActivityLogDataService _service = new ActivityLogDataService();
        private FacilityResidentDataService _residentDataService = new FacilityResidentDataService();
        private ProgressNoteDataService _progressNoteDataService = new ProgressNoteDataService();
        private bool isFirstLoad = true;
        private bool isInitialized;
        /// <summary>
        /// These six fields are set once in the constructor and never changed afterwards, so every
        /// section page opened from this hub gets the same resident data.
        /// </summary>
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;
        private bool isDownloading = true;

        /// <summary>
        /// Values arrive already formatted; birth date and admitted date are kept as strings and
        /// passed through without being parsed.
        /// </summary>
        public PageFranResidentEdit(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName)
        {
            InitializeComponent();
            _residentName = residentName;
            // The label shows the name upper-cased, while _residentName keeps the caller's casing
            // for the section pages; a null residentName throws here before any field is set.
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();
            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;
        }

        private async void imgBilling_OnTapped(object sender, EventArgs e)
        {
            // Requires Application.Current.MainPage to be a MasterDetailPage: the as-cast
            // otherwise gives null and the push throws, and because the handler is async void the
            // exception is not returned to any caller.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentBilling(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));

        }

        private async void imgFacility_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentFaility(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));

        }

        private async void imgEditProfile_OnTapped(object sender, EventArgs e)
        {
            // Argument order must match each section page's constructor: id, birth date, age,
            // admitted date, image path, name.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentProfile(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));

        }
        private async void imgMedical_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentMedical(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));
        }

        private async void imgPrior_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentPriorAddress(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));
        }

        private async void imgOthers_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentOthers(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));
        }

        private async void imgContact1_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentContact1(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));
        }

        private async void imgContact2_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentContact2(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));
        }

        private async void imgInsurance_OnTapped(object sender, EventArgs e)
        {

            // Follows the same push pattern as the other handlers, with the same MasterDetailPage
            // requirement.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentInsurance(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));
        }



    }
}
