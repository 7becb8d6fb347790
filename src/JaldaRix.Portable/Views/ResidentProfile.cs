/*
 * Shows one resident's header details and three tabbed lists: today's to-do activities, done
 * activities and progress notes. Each list is fetched on a thread-pool task through a data service
 * and then bound to its list view. Tapping an item or button pushes a child page and subscribes to
 * its OperationCompleted event; that handler detaches itself and reloads the affected list. A
 * popup menu offers emergency and facesheet downloads that open a returned URL, plus links to ADL
 * and progress-note download pages. Checking to-do rows builds selectedList, which the bulk action
 * button hands to AddActionList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using JaldaRix.Portable.Franchisee;
using Telerik.XamarinForms.Chart;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataVisualization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResidentProfile : ContentPage
    {
        #region Properties and Variables

        /// <summary>
        /// Holds the to-do activities from the latest load; the checkbox handler scans it, and
        /// every to-do reload replaces it.
        /// </summary>
        public ObservableCollection<ActivityLog> LifeDemandList { get; set; }
        private ActivityLogDataService _service = new ActivityLogDataService();
        private FacilityResidentDataService _residentDataService = new FacilityResidentDataService();
        private ProgressNoteDataService _progressNoteDataService = new ProgressNoteDataService();
        /// <summary>
        /// The header values below are kept so ViewDoneADL_Clicked can pass the same set to
        /// DoneADL.
        /// </summary>
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;
        /// <summary>
        /// Set by whoever hosts this page; only NavigateToPage invokes it.
        /// </summary>
        public Action<ContentPage> PushPage;
        /// <summary>
        /// Set at the end of the constructor; together with isFirstLoad it keeps the tab handler
        /// from loading before the page is built.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Reset to null on every to-do reload, so checks made against an older list never reach
        /// AddActionList.
        /// </summary>
        public ObservableCollection<ActivityLog> selectedList;
        private bool isDownloading = true;

        #endregion

        #region Constructor

        public ResidentProfile(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName)
        {
            InitializeComponent();

            _residentName = residentName;

            // new Uri throws if the path is null or not an absolute URI, which aborts
            // construction.
            imgProfile.Source = ImageSource.FromUri(new Uri(publicImagePath));
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();
            lblDateAdmitted.Text = strAdmittedDate;

            // variable to send
            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;

            // LoadToDoData is async void, so the constructor does not wait for it; isInitialized
            // becomes true while the fetch is still running.
            LoadToDoData();
            isInitialized = true;
        }

        #endregion

        #region Events

        private void ImageButton_OnClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private bool isFirstLoad = true;
        
        /// <summary>
        /// The first property change received is swallowed and only clears isFirstLoad, because the
        /// constructor has already loaded To Do. After that, only SelectedItem changes reload a
        /// list, chosen by the tab's header text.
        /// </summary>
        private void TabView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!isFirstLoad && isInitialized)
            {
                if (e.PropertyName == "SelectedItem")
                {
                    string tabHeader = (tabData.SelectedItem as Telerik.XamarinForms.Primitives.TabViewItem).HeaderText;

                    // The cases must match the XAML header text exactly; renaming a tab header
                    // needs the matching case changed too.
                    switch (tabHeader)
                    {
                        case "To Do":

                            LoadToDoData();
                            break;

                        case "Done":

                            LoadDoneData();
                            break;

                        case "Progress Notes":

                            LoadProgressNoteData();
                            break;

                        // Any other header, or a tab added later, loads nothing.
                        default:

                            break;
                    }
                }
            }
            else { isFirstLoad = false; }
        }

        /// <summary>
        /// Passes the done entry's audit fields to DeleteAction; the Done list reloads when that
        /// page reports completion.
        /// </summary>
        private async void ListDone_ItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            ActivityLog log = e.Item as ActivityLog;

            DeleteAction deleteAction = new DeleteAction(log.ActivityLogId, log.FacilityResidentId, _residentName, log.FullActivityName, log.StrTime, log.StrUpdatedByUser, log.StrUpdatedDate, log.Comments, log.UpdateRemarks);
            deleteAction.OperationCompleted += DeleteAction_OperationCompleted;
            await Navigation.PushAsync(deleteAction);
        }

        private void RefreshDone(object sender, PullToRefreshRequestedEventArgs e)
        {
            // LoadDoneData returns at its first await, so EndRefresh stops the pull spinner before
            // data arrives; the BusyIndicator covers the load.
            LoadDoneData();
            listDone.EndRefresh(false);
        }

        #endregion

        #region Note

        private async void imgAddNote_OnClicked(object sender, EventArgs args)
        {
            AddNote page = new AddNote(_residentName, _residentId);
            page.OperationCompleted += AddNote_OperationCompleted;
            await Navigation.PushAsync(page);

        }

        /// <summary>
        /// Detaching here means each AddNote page triggers at most one reload and no longer holds a
        /// reference to this page.
        /// </summary>
        private void AddNote_OperationCompleted(object sender, EventArgs e)
        {
            var page = sender as AddNote;
            page.OperationCompleted -= AddNote_OperationCompleted;
            LoadProgressNoteData();
        }

        #endregion
        #region Methods

        private async void LoadToDoData()
        {
            BusyIndicator.IsBusy = true;

            LifeDemandList = await Task.Run(() => _service.GetAllActivityForToday(_residentId, "todo"));

            // A null result replaces the whole app's main page with Login. The method then returns
            // without clearing the BusyIndicator, since this page is gone.
            if(LifeDemandList == null)
            {
                App.Current.MainPage = new Login();
                return;
            }
            
            // On an empty list the label is shown with "No Data". On a non-empty list it is
            // hidden, and its text is left as it was.
            lblNoDataTodo.IsVisible = LifeDemandList.Count == 0;
            if (LifeDemandList.Count == 0)
            {
                lblNoDataTodo.Text = "No Data";
            }
            listTodo.ItemsSource = LifeDemandList;
            // Cleared because any checked rows belonged to the list just replaced.
            selectedList = null;

            BusyIndicator.IsBusy = false;
        }

        private async void LoadDoneData()
        {
            BusyIndicator.IsBusy = true;
            // Same service call as the to-do load; only the "done" argument selects the other set.
            ObservableCollection<ActivityLog> doneactivityLogs = await Task.Run(() => _service.GetAllActivityForToday(_residentId, "done"));

            // Handled like the to-do load: null sends the user to Login.
            if(doneactivityLogs == null)
            {
                App.Current.MainPage = new Login();
                return;
            }

            listDone.ItemsSource = doneactivityLogs;
            lblNoDataDone.IsVisible = doneactivityLogs.Count == 0;
            BusyIndicator.IsBusy = false;
        }

        private void DeleteAction_OperationCompleted(object sender, EventArgs e)
        {
            // Reloads Done so an entry removed or changed in DeleteAction disappears from the
            // list.
            var page = sender as DeleteAction;
            page.OperationCompleted -= DeleteAction_OperationCompleted;
            LoadDoneData();
        }

        /// <summary>
        /// Progress notes are fetched per resident with no date filter. The empty label is toggled
        /// by count, as in the other loaders.
        /// </summary>
        private async void LoadProgressNoteData()
        {
            BusyIndicator.IsBusy = true;
            List<ProgressNote> progressNoteLst = await Task.Run(() => _progressNoteDataService.GetAllProgressNoteByResidentId(_residentId));

            listProgressNote.ItemsSource = progressNoteLst;
            lblNoDataProgress.IsVisible = progressNoteLst.Count == 0;
            BusyIndicator.IsBusy = false;
        }

        #endregion

        #region ToDo

        /// <summary>
        /// Forwards to the host's PushPage delegate; if none is set, nothing happens.
        /// </summary>
        private void NavigateToPage(ContentPage page)
        {
            PushPage?.Invoke(page);
        }

        /// <summary>
        /// As with Done, EndRefresh runs right after the async reload starts, not after it
        /// finishes.
        /// </summary>
        private void RefreshTodo(object sender, PullToRefreshRequestedEventArgs e)
        {
            LoadToDoData();

            listTodo.EndRefresh(false);
        }

        private async void ListTodo_ItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            ActivityLog log = e.Item as ActivityLog;

            // ServerTime is passed along with the display fields so AddAction has the entry's
            // server timestamp.
            AddAction addAction = new AddAction(log.ActivityLogId, log.FacilityResidentId, _residentName, log.FullActivityName, log.StrTime, log.ServerTime);
            addAction.OperationCompleted += AddAction_OperationCompleted;
            await Navigation.PushAsync(addAction);
        }

        private void AddAction_OperationCompleted(object sender, EventArgs e)
        {
            var page = sender as AddAction;
            page.OperationCompleted -= AddAction_OperationCompleted;
            LoadToDoData();
        }

        private void RefreshProgressNoteData(object sender, PullToRefreshRequestedEventArgs e)
        {
            LoadProgressNoteData();
            listProgressNote.EndRefresh(false);
        }

        #endregion

        /// <summary>
        /// Closes the popup first so the busy overlay is not hidden behind it.
        /// </summary>
        private async void DownloadEmergency_Clicked(object sender, EventArgs e)
        {
            popup.IsOpen = false;
            BusyIndicator.IsBusy = true;
            // Application.Current.Properties must already hold "FacilityId"; the dictionary
            // indexer throws if the key is missing, and Convert.ToInt32 needs a convertible value.
            string result = await Task.Run(() => _residentDataService.GetDownloadEmergency(_residentId, Convert.ToInt32(Application.Current.Properties["FacilityId"])));

            if (result == null)
            {
                await DisplayAlert("", "error downloading file", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            // The service returns a URL rather than file content; opening it hands the download to
            // the system.
            Device.OpenUri(new Uri(result));
            BusyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Same flow as the emergency download, but only the resident id is sent, and
        /// Xamarin.Essentials Launcher opens the URL.
        /// </summary>
        private async void DownloadFacesheet_Clicked(object sender, EventArgs e)
        {
            popup.IsOpen = false;
            BusyIndicator.IsBusy = true;
            string facesheetUrl = await Task.Run(() => _residentDataService.GetDownloadFacesheet(_residentId));

            if (facesheetUrl == null)
            {
                await DisplayAlert("", "error downloading file", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            await Launcher.TryOpenAsync(new Uri(facesheetUrl));
            BusyIndicator.IsBusy = false;


        }

        private async void ViewDoneADL_Clicked(object sender, EventArgs e)
        {
            // DoneADL receives the same header values this page was built with.
            DoneADL doneADL = new DoneADL(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName);
            doneADL.OperationCompleted += DoneADL_OperationCompleted;
            await Navigation.PushAsync(doneADL);
        }

        /// <summary>
        /// Closes the popup and refreshes To Do once DoneADL reports completion.
        /// </summary>
        private void DoneADL_OperationCompleted(object sender, EventArgs e)
        {
            popup.IsOpen = false;
            var page = sender as DoneADL;
            page.OperationCompleted -= DoneADL_OperationCompleted;
            LoadToDoData();
        }

        /// <summary>
        /// Both download pages share Download_OperationCompleted, which only detaches and reloads
        /// nothing.
        /// </summary>
        private async void lblDownloadADL_OnTapped(object sender, EventArgs e)
        {
            popup.IsOpen = false;
            PageADLDownload page = new PageADLDownload(_residentId, _residentName);
            page.OperationCompleted += Download_OperationCompleted;
            await Navigation.PushAsync(page);
        }

        private async void lblDownloadProgressNote_OnTapped(object sender, EventArgs e)
        {
            popup.IsOpen = false;
            PageProgressDownload page = new PageProgressDownload(_residentId, _residentName);
            page.OperationCompleted += Download_OperationCompleted;
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// The type checks pick which page to detach from, since the same handler serves both
        /// download page types.
        /// </summary>
        private void Download_OperationCompleted(object sender, EventArgs e)
        {
            if (sender is PageADLDownload adlPage)
                adlPage.OperationCompleted -= Download_OperationCompleted;
            else if (sender is PageProgressDownload progressPage)
                progressPage.OperationCompleted -= Download_OperationCompleted;
        }

        #region Multi Select

        /// <summary>
        /// Rebuilds selectedList from scratch on every toggle by scanning RowCheck across
        /// LifeDemandList, so the selection follows list order. Example: with five rows and rows 1
        /// and 4 checked, selectedList holds those two, row 1 first.
        /// </summary>
        private async void CheckBox_OnCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            selectedList = new ObservableCollection<ActivityLog>();
            for (int i = 0; i < LifeDemandList.Count; i++)
            {
                ActivityLog item = LifeDemandList[i];

                if (item.RowCheck)
                {
                    selectedList.Add(item);
                }
            }

        }

        private async void OnBtnActionClicked(object sender, EventArgs e)
        {
            // The list is null if no box has been toggled since the last to-do reload, and empty
            // if all boxes were unchecked; either case shows the prompt.
            if (selectedList == null || selectedList.Count == 0)
            {
                DisplayAlert("", "Please select at least one activity", "ok");
                return;
            }

            // AddActionList receives the selected logs; To Do reloads on completion, which also
            // clears the selection.
            AddActionList page = new AddActionList(selectedList, _residentId, _residentName);
            page.OperationCompleted += AddActionMulti_OperationCompleted;
            await Navigation.PushAsync(page);
        }

        private void AddActionMulti_OperationCompleted(object sender, EventArgs e)
        {
            var page = sender as AddActionList;
            page.OperationCompleted -= AddActionMulti_OperationCompleted;
            LoadToDoData();
        }

        private async void ListProgressNote_OnItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            // The tapped ProgressNote goes to EditNote as is; notes reload after it completes.
            EditNote page = new EditNote(e.Item as ProgressNote, _residentId, _residentName);
            page.OperationCompleted += EditNote_OperationCompleted;
            await Navigation.PushAsync(page);
        }

        private void EditNote_OperationCompleted(object sender, EventArgs e)
        {
            var page = sender as EditNote;
            page.OperationCompleted -= EditNote_OperationCompleted;
            LoadProgressNoteData();
        }

        #endregion

        /// <summary>
        /// The popup is the menu holding the download and done-ADL options; ShowPopup below opens
        /// it.
        /// </summary>
        private void ClosePopup(object sender, EventArgs e)
        {
            popup.IsOpen = false;
        }

        private void ShowPopup(object sender, EventArgs e)
        {
            popup.IsOpen = true;
        }
    }


}
