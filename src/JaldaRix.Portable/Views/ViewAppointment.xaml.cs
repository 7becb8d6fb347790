/*
 * Displays an appointment's title, description, start and end on a read-only page; closing it
 * raises OperationCompleted and then pops the page off the navigation stack.
 */
using System;

using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewAppointment : ContentPage
    {
        public event EventHandler<EventArgs> OperationCompleted;

        public ViewAppointment(string title, string description, DateTime startDate, DateTime endDate, bool isAllDay)
        {
            InitializeComponent();

            lblTitle.Text = title;
            lblDescription.Text = description;

            lblStart.Text = startDate.ToShortDateString();
            lblEnd.Text = endDate.ToShortDateString();

            // Dates start in the short culture-dependent form, and timed appointments replace them
            // with a fixed month/day/year plus 12-hour clock and AM/PM marker.
            if (!isAllDay)
            {
                lblStart.Text = startDate.ToString("MM/dd/yyyy hh:mm tt");
                lblEnd.Text = endDate.ToString("MM/dd/yyyy hh:mm tt");
            }
        }

        async void OnBtnCloseClicked(object sender, EventArgs args)
        {
            // Subscribers are notified before the page is popped, and none being attached is
            // allowed.
            OperationCompleted?.Invoke(this, EventArgs.Empty);
            await Navigation.PopAsync();
        }
    }
}
