/*
 * Shows one resident's header details and the list of today's activity log entries with status
 * "done", fetched from the activity log service on a background thread. Pull-to-refresh reloads
 * the list. Tapping an entry opens a DeleteAction page for it. When that page reports completion,
 * this page reloads and raises its own OperationCompleted so its parent can react too.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataControls.ListView;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoneADL : ContentPage
    {
        public event EventHandler<EventArgs> OperationCompleted;
        ActivityLogDataService _service = new ActivityLogDataService();
        private int _residentId;
        private string _residentName;
        public DoneADL(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName)
        {
            InitializeComponent();
            _residentName = residentName;
            // new Uri throws if publicImagePath is null or not an absolute URI.
            imgProfile.Source = ImageSource.FromUri(new Uri(publicImagePath));
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();
            lblDateAdmitted.Text = strAdmittedDate;
            _residentId = residentId;
            // Loading starts without being awaited, so the page appears before the list fills.
            LoadDoneData();
        }

        private async Task LoadDoneData()
        {
            BusyIndicator.IsBusy = true;
            // A null result sends the app back to Login and skips the binding below.
            var dataDone = await Task.Run(() => _service.GetAllActivityForToday(_residentId, "done"));
            if (dataDone == null)
            {
                Application.Current.MainPage = new Login();
                return;
            }
            listDone.ItemsSource = dataDone;
            // An empty list shows the "no data" label.
            lblNoDataDone.IsVisible = (dataDone.Count == 0) ? true : false;
            BusyIndicator.IsBusy = false;
        }
        private async void RefreshDone(object sender, PullToRefreshRequestedEventArgs e)
        {
            await LoadDoneData();
            // Ends the list's refresh state only after the reload has finished.
            listDone.EndRefresh(false);
        }

        private async void ListDone_ItemTapped(object sender, ItemTapEventArgs e)
        {
            var item = e.Item as ActivityLog;
            var page = new DeleteAction(item.ActivityLogId,
                                        item.FacilityResidentId,
                                        _residentName,
                                        item.FullActivityName,
                                        item.StrTime,
                                        item.StrUpdatedByUser,
                                        item.StrUpdatedDate,
                                        item.Comments,
                                        item.UpdateRemarks);
            // The handler removes itself when it runs, so each tapped page holds one subscription.
            page.OperationCompleted += DeleteAction_OperationCompleted;
            await Navigation.PushAsync(page, true);
        }
        private void DeleteAction_OperationCompleted(object sender, EventArgs e)
        {
            (sender as DeleteAction).OperationCompleted -= DeleteAction_OperationCompleted;
            // Not awaited, so OperationCompleted fires before the reload finishes.
            LoadDoneData();
            OperationCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
