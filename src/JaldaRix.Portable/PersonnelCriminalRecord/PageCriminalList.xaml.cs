/*
 * Shows one facility staff member's criminal record statements in a list, along with their name
 * and position in upper case and their birth date and age. LoadData runs on construction, on each
 * appearance and on pull-to-refresh. It fetches the statements and the generic personnel record on
 * background threads, then fills the labels and the list. Tapping a row either opens the add/edit
 * page for that statement's id, or downloads a file for it and shows it in a PDFViewer. Pages are
 * pushed on the Detail navigation of the MasterDetailPage, which must be the app's main page for
 * the cast to succeed.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.Primitives;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.PersonnelCriminalRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageCriminalList : ContentPage
    {
        private static GenericPersonnelDataService _genericPersonnelDataService =
            new GenericPersonnelDataService();
        private FacilityPersonnelCriminalRecordStatementDataService _service =
            new FacilityPersonnelCriminalRecordStatementDataService();

        FacilityPersonnelDataService _dataService = 
            new FacilityPersonnelDataService();

        /// <summary>
        /// Set once in the constructor; it keys every service call and is passed to each pushed
        /// edit page.
        /// </summary>
        private int _facilityPersonnelId;
        public Action<ContentPage> PushPage;

        private int _genericPersonnelId;
        private string _facilityPersonnelName;
        private string _position;

        public PageCriminalList(int facilityPersonnelId, string fullName, string positionName)
        {
            InitializeComponent();

            _facilityPersonnelId = facilityPersonnelId;

            // Upper-cased once, and the same value goes to the label and to the field handed to
            // the edit page; a null fullName throws here.
            lblName.Text = _facilityPersonnelName = fullName.ToUpper();

            lblPosition.Text = _position = positionName.ToUpper();

            LoadData();
        }

        /// <summary>
        /// Callers do not await this, so loads can overlap; the busy indicator is set here and
        /// cleared at the end.
        /// </summary>
        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;

            // The two fetches run one after the other on thread-pool threads, and each await
            // resumes on the UI thread before controls are touched.
            var statements = await Task.Run(() =>
            {
                return _service.GetAllByPersonnel(_facilityPersonnelId);
            });

            var genericPersonnel = await Task.Run(() =>
            {
                return _dataService.GetGenericPersonnelByFacilityPersonnelId(_facilityPersonnelId);
            });

            // A null personnel record replaces the main page with Login and ends the load.
            if (genericPersonnel == null)
            {
                Application.Current.MainPage = new Login();
                return;
            }

            _genericPersonnelId = genericPersonnel.GenericPersonnelId;

            lblBirthDate.Text = genericPersonnel.StrBirthDate;
            lblAge.Text = genericPersonnel.Age;

            if (statements == null)
            {
                Application.Current.MainPage = new Login();
            }

            // The tap handlers below expect each tapped element's BindingContext to be an int
            // statement id.
            listView.ItemsSource = statements;
            listView.BindingContext = statements;

            // The empty-state label shows only for a non-null, empty list; a null list hides it.
            if (statements != null && statements.Count == 0)
            {
                lblNoData.IsVisible = true;
            }
            else
            {
                lblNoData.IsVisible = false;
            }

            BusyIndicator.IsBusy = false;
        }

        private async void BtnAdd_OnClicked(object sender, EventArgs e)
        {
            // Passes 0 as the statement id, where the row handlers pass the tapped row's id.
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PageCriminalAddEdit(_facilityPersonnelId, _facilityPersonnelName, _position, 0));
        }

        private void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            LoadData();

            // Because LoadData is not awaited, the refresh spinner stops right away, while the
            // busy indicator covers the load itself.
            listView.EndRefresh(false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Fetches the data again each time the page is shown, including after returning from a
            // pushed page.
            LoadData();
        }

        protected override async void OnDisappearing()
        {
        }

        private async void Download_OnTapped(object sender, EventArgs e)
        {
            try
            {
                BusyIndicator.IsBusy = true;

                // A Label and a RadBorder share this handler, and both branches read the statement
                // id from the sender's BindingContext.
                var view = sender as Label;

                if (view == null)
                {
                    var btn = (RadBorder)sender;
                    var statementId = (int)btn.BindingContext;

                    var responseData = await Task.Run(() =>
                    {
                        return _service.GetDownload(statementId);
                    });

                    // A null download shows an alert and returns, so a PDFViewer is pushed only
                    // with data.
                    if (responseData == null)
                    {
                        await DisplayAlert("", "error downloading file", "OK");
                        BusyIndicator.IsBusy = false;
                        return;
                    }

                    await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PDFViewer(responseData));
                }
                else
                {
                    var statementId = (int)view.BindingContext;

                    var responseData = await Task.Run(() =>
                    {
                        return _service.GetDownload(statementId);
                    });

                    if (responseData == null)
                    {
                        await DisplayAlert("", "error downloading file", "OK");
                        BusyIndicator.IsBusy = false;
                        return;
                    }

                    await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PDFViewer(responseData));
                }

                BusyIndicator.IsBusy = false;
            }
            catch (Exception exception)
            {
                // Failures in the cast, the download or the navigation all end here with the same
                // alert, and the indicator is cleared below.
                await DisplayAlert("", "error downloading file", "OK");
            }

            BusyIndicator.IsBusy = false;
        }

        private void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
        }

        private async void View_OnTapped(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;

            // Uses the same sender dispatch as Download_OnTapped, and the int id is handed to the
            // edit page.
            var view = sender as Label;

            if (view == null)
            {
                var btn = (RadBorder) sender;
                var personnelCrc = (int) btn.BindingContext;

                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PageCriminalAddEdit(_facilityPersonnelId, _facilityPersonnelName, _position, personnelCrc));
            }
            else
            {
                var personnelCrc = (int)view.BindingContext;

                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PageCriminalAddEdit(_facilityPersonnelId, _facilityPersonnelName, _position, personnelCrc));
            }

            BusyIndicator.IsBusy = false;
        }
    }
}
