/*
 * Shows the required documents for one resident and opens a document page when one is tapped. The
 * constructor fills the header labels and stores the resident details, which are handed unchanged
 * to each document page. LoadData fetches the list from the resident data service off the UI
 * thread each time the page appears and on pull-to-refresh.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Plugin.Media.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls;

namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageResidentDoc : ContentPage
    {
        private FacilityResidentDataService _residentDataService = new FacilityResidentDataService();

        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;
        private bool isFirstLoad = true;
        public Action<ContentPage> PushPage;
        public PageResidentDoc(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName)
        {
            InitializeComponent();
            _residentName = residentName;
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();
            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;
        }

        bool isInitialized = false;
        /// <summary>
        /// Runs on every appearance, including the return from a document page, so the list reloads
        /// each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;

             // The service call runs on a thread-pool thread, and the await resumes on the UI
             // thread, where the controls below are updated.
             var list = await Task.Run(() =>
                {
                    return _residentDataService.GetAllRequiredDocByResidentId(_residentId);
                });

            // A null result replaces the app's root page with the login page, but the rest of the
            // method still runs.
            if (list == null)
            {
                App.Current.MainPage = new Login();
            }

            listView.ItemsSource = list;

            // Only an empty, non-null list shows the no-data label.
            if (list != null && list.Count == 0)
            {
                lblNoData.IsVisible = true;
            }
            BusyIndicator.IsBusy = false;
        }

        private async void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            LoadData();
            listView.EndRefresh(false);
        }


        private async void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
            var model = e.Item as FacilityResidentDocument;

         
                    // Requires the main page to be a MasterDetailPage, and pushes the document
                    // page onto its Detail stack.
                    await (App.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageResidentDocView(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName, model));
        }


      
    }
}
