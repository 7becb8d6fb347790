/*
 * Lets a user apply one action to several activity log entries for a resident at a chosen time.
 * The constructor fills the list and seeds the picker with a date and time. A button press sends
 * one progress update per entry, using the button's caption as the action. On success it raises
 * OperationCompleted and closes the page.
 */
#region Using directives

using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Telerik.XamarinForms.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace JaldaRix.Portable.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddActionList : ContentPage
	{
		public event EventHandler<EventArgs> OperationCompleted;
		ObservableCollection<ActivityLog> _selectedList;
		int _facilityResidentId;
		ActivityLogDataService _activityLogDataService = new ActivityLogDataService();

		public AddActionList(ObservableCollection<ActivityLog> selectedList, int facilityResidentId, string residentName)
		{
			InitializeComponent();

			BusyIndicator.HeightRequest = DeviceDisplay.MainDisplayInfo.Height;
			_selectedList = selectedList;
			_facilityResidentId = facilityResidentId;
			lblName.Text = residentName;

			// The list must hold at least one entry. The date comes from its server time and the
			// clock time from the device, so server 14th plus device 09:05:00 gives the 14th at
			// 09:05:00.
			DateTime dateTimeNow = selectedList[0].ServerTime;


			dtpActualTime.Date = new DateTime(dateTimeNow.Year,dateTimeNow.Month, dateTimeNow.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
			listTodo.ItemsSource = selectedList;


		}


		private async void OnBtnActionClicked(object sender, EventArgs e)
		{
			BusyIndicator.IsBusy = true;
			BusyIndicator.IsVisible = true;

			try
			{

				RadButton btn = (RadButton)sender;

				var dateDone = dtpActualTime.Date != null ? dtpActualTime.Date.Value.ToString("MM-dd-yyyy") : string.Empty;
				// Sends the full picked date and time as a tick count, not just the time of day.
				var timeDone = dtpActualTime.Date != null ? dtpActualTime.Date.Value.Ticks.ToString() : string.Empty;
				var _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);

				foreach (var activityLog in _selectedList)
				{
					// Updates go out one at a time. If one fails, the loop stops, and the updates
					// already sent are not undone.
					await Task.Run(() => _activityLogDataService.GetAllActivityUpdateProgress(_facilityResidentId, activityLog.ActivityLogId, btn.Text ,dateDone  ,timeDone, _userId, "none"));
				}

				// Listeners are notified only after every update succeeds, and before the page is
				// removed.
				OperationCompleted?.Invoke(this, EventArgs.Empty);
				await this.Navigation.PopAsync();


			}
			catch (Exception)
			{
				
				// Any exception, not just a network one, shows this message, and the page stays
				// open.
				await DisplayAlert("Error", $"please check your internet connection and try again", "Ok");
			}
			finally
			{
				BusyIndicator.IsBusy = false;
				BusyIndicator.IsVisible = false;
				listTodo.IsVisible = true;
			}
			


		}
	}
}
