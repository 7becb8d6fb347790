/*
 * Records the outcome of one activity log entry for a resident. The constructor shows the
 * passed-in labels and presets the date picker. A button tap sends the button's text, the chosen
 * date and ticks, the stored user id and the remarks to the data service on a background thread.
 * On success the page raises OperationCompleted and closes itself. Any exception shows a
 * connection alert, and the busy indicator is cleared either way.
 */
using JaldaRix.Core.Service;
using System;
using System.Threading.Tasks;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAction : ContentPage
    {
        private ActivityLogDataService _activityLogDataService = new ActivityLogDataService();
        private int _activityLogId;
        private int _facilityResidentId;
        private DateTime _serverTime;

        public AddAction(int activityLogId, int facilityResidentId, string residentName, string fullActivityName, string strTime,
            DateTime serverTime)
        {
            InitializeComponent();

            _activityLogId = activityLogId;
            _facilityResidentId = facilityResidentId;
            _serverTime = serverTime;
            lblName.Text = residentName;
            lblActivityName.Text = fullActivityName;
            lblStartTime.Text = strTime;
            // The day comes from the server time and the clock from the device, so server day 5
            // with a device time of 14:05:09 gives day 5 at 14:05:09.
            dtpActualTime.Date = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
        }

        public event EventHandler<EventArgs> OperationCompleted;

        private async void OnBtnActionClicked(object sender, EventArgs args)
        {
            BusyIndicator.IsBusy = true;
            BusyIndicator.IsVisible = true;
            try
            {
                // The tapped button's text is passed as the action, so one handler can serve
                // several buttons.
                RadButton btn = (RadButton)sender;

                var dateDone = dtpActualTime.Date.HasValue ? dtpActualTime.Date.Value.ToString("MM-dd-yyyy") : string.Empty;
                // Ticks of the full date and time are sent, not just the time of day; an empty
                // picker sends empty strings for both.
                var timeDone = dtpActualTime.Date.HasValue ? dtpActualTime.Date.Value.Ticks.ToString() : string.Empty;
                // A missing or non-numeric UserId throws here, and the catch below reports it with
                // the connection alert.
                int _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
                // Null or empty text becomes "none", but whitespace-only text trims to an empty
                // string.
                var remarks = string.IsNullOrEmpty(txtFreeText.Text) ? "none" : txtFreeText.Text.Trim();
                await Task.Run(() =>
                {
                    return _activityLogDataService.GetAllActivityUpdateProgress(_facilityResidentId, _activityLogId, btn.Text, dateDone, timeDone, _userId, remarks);
                }

                );

                // Raise the operation completed event
                OperationCompleted?.Invoke(this, EventArgs.Empty);
                await Navigation.PopAsync(true);

            }
            catch (Exception)
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            finally
            {
                // Runs after success, after the alert, and after a navigation failure.
                BusyIndicator.IsBusy = false;
                BusyIndicator.IsVisible = false;
            }

        }
    }
}
