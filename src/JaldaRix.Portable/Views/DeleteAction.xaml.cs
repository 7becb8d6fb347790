/*
 * Shows one activity log's details as read-only labels and deletes that log when the action button
 * is clicked. The constructor fills the labels and keeps the log id. The click handler sends that
 * id and the current user id to the data service on a background thread, raises
 * OperationCompleted, then pops the page with animation.
 */
using System;
using System.Threading.Tasks;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldaRix.Core.Service;

namespace JaldaRix.Portable.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeleteAction : ContentPage
	{
        /// <summary>
        /// Set by the constructor and read by the click handler when it calls the delete.
        /// </summary>
        int _activityLogId;

        ActivityLogDataService _activityLogDataService = new ActivityLogDataService();

        public event EventHandler<EventArgs> OperationCompleted;

        public DeleteAction(int activityLogId, int facilityResidentId, string residentName, string fullActivityName, string strTime, string updatedBy, string updatedDate, string actionTaken, string remarks)
		{
			InitializeComponent ();

            _activityLogId = activityLogId;

            lblName.Text = residentName;
            lblActivityName.Text = fullActivityName;
            lblStartTime.Text = strTime;
            lblUpatedBy.Text = updatedBy;
            lblUpdatedDate.Text = updatedDate;
            lblAction.Text = actionTaken;
            lblRemarks.Text = remarks;
        }

        async void OnBtnActionClicked(object sender, EventArgs args)
        {
            RadButton button = (RadButton)sender;
            // The indexer throws if "UserId" was never stored; a null value converts to 0.
            int _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);

            // Awaiting Task.Run keeps the UI thread free while the service call runs.
            var data = await Task.Run(() =>
            {
                return _activityLogDataService.GetAllDeleteProgress(_activityLogId, _userId);
            });

            // Subscribers hear about the deletion only after the service call returns and before
            // this page leaves the stack.
            OperationCompleted?.Invoke(this, EventArgs.Empty);
            await Navigation.PopAsync(true);

        }
    }
}
