/*
 * Shows one resident's activity log entries in a list and opens edit and download pages for them.
 * The constructor stores the resident details, fills the header labels and starts LoadData, which
 * fetches the entries on a background thread and binds them to listDone. Tapping an entry or the
 * add button pushes a PageADLEdit built from the stored details; the download button pushes a
 * PageADLDownload. Each pushed page's OperationCompleted event is wired to one shared handler,
 * which detaches itself and reloads the list.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FontAwesome;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranADL : ContentPage
    {
        #region Variable declaration
        ActivityLogDataService _service = new ActivityLogDataService();
        /// <summary>
        /// Resident details are kept in fields so every child page can be constructed with the same
        /// values the header was filled from.
        /// </summary>
        int _residentId;
        string _residentName;
        string _strBirthDate;
        int _age;
        string _strAdmittedDate;
        public string  _publicImagePath;

        #endregion


        #region Constructor

        public PageFranADL(int residentId,string strBirthDate, int age, string strAdmittedDate,string publicImagePath, string residentName)
        {
            InitializeComponent();

            _residentId = residentId;
            _residentName = residentName;
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();
            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
             _publicImagePath = publicImagePath;
            LoadData();
        }

        #endregion

        #region Event handler
        private void AddEditActivity_OperationCompleted(object sender, EventArgs e)
        {
            // Both page types raise OperationCompleted into this one handler, so it checks the
            // sender's type before unsubscribing, and each subscription leads to at most one
            // reload.
            if (sender is PageADLEdit addEditActivity)
                addEditActivity.OperationCompleted -= AddEditActivity_OperationCompleted;
            else
                (sender as PageADLDownload).OperationCompleted -= AddEditActivity_OperationCompleted;
            LoadData();
        }

        #endregion

        #region Event handler
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }


        private async void LoadData()
        {
            this.BusyIndicator.IsBusy = true;
            // The service call runs on a worker thread so the page stays responsive; after the
            // await, the control updates below run back on the page's context.
            List<ActivityLog> resultDone = await Task.Run(() =>
            {
                return _service.GetAllADLByResident(_residentId, 0);
            });

            // A null result, unlike an empty list, replaces the whole main page with Login instead
            // of showing the list.
            if (resultDone == null)
            {
                Application.Current.MainPage = new Login();
                return;
            }

            listDone.ItemsSource = resultDone;
            // The empty-state label is visible only when the fetch returned a list with zero
            // entries.
            lblNoDataDone.IsVisible = resultDone.Count == 0;


            this.BusyIndicator.IsBusy = false;
        }


        private void RefreshDone(object sender, Telerik.XamarinForms.DataControls.ListView.PullToRefreshRequestedEventArgs e)
        {
        }

        private async void ListDone_ItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {

            ActivityLog actdone = e.Item as ActivityLog;

            // The tapped item's ActivityLogId is passed so the edit page receives which entry was
            // chosen.
            PageADLEdit addEditactivity = new PageADLEdit(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName, actdone.ActivityLogId);
            addEditactivity.OperationCompleted += AddEditActivity_OperationCompleted;
            await this.Navigation.PushAsync(addEditactivity, true);
        }


        private async void imgAddAction_OnClicked(object sender, EventArgs e)
        {
            // Unlike the tap handler, no ActivityLogId is passed here.
            PageADLEdit addEditactivity = new PageADLEdit(_residentId, _strBirthDate, _age, _strAdmittedDate,_publicImagePath, _residentName);
            addEditactivity.OperationCompleted += AddEditActivity_OperationCompleted;
            await this.Navigation.PushAsync(addEditactivity, true);
        }

        private async void imgDownload_OnClicked(object sender, EventArgs e)
        {
            // The download page receives only the id and name, yet its completion still reloads
            // this list through the shared handler.
            PageADLDownload downloadPage = new PageADLDownload(_residentId, _residentName);
            downloadPage.OperationCompleted += AddEditActivity_OperationCompleted;
            await this.Navigation.PushAsync(downloadPage, true);
        }


        #endregion
    }
}
