/*
 * Shows a facility's appointments on a month calendar and lets the user drill into a day, open an
 * appointment, or jump to the holiday, appointment and event lists. The constructor reads the user
 * and facility ids from application properties, and every data load sends them with a
 * first-to-last-day date range for one month. Data is loaded on first appearance, on refresh, and
 * when the display date moves to another month in month view. The popup navigation handlers clear
 * the loaded flag, so the calendar reloads the current month when the user returns.
 */
using System;
using JaldaRix.Portable.HolidayPages;
using JaldaRix.Portable.ViewModel;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarMain : ContentPage
    {   
        /// <summary>
        /// Read once in the constructor and passed to every LoadData call.
        /// </summary>
        int _userId;
        int _facilityId;
        int _navigationStackCount;
        /// <summary>
        /// Only its year and month matter for loading; it is set by selection, display-date changes
        /// and OnAppearing.
        /// </summary>
        DateTime _currentDaySelected;
        AppointmentModel _appointmentModel = new AppointmentModel();
        Core.Service.FacilityEventDataService _facilityEventDataService = new Core.Service.FacilityEventDataService();
        Core.Service.FacilityResidentDataService _facilityResidentDataService = new Core.Service.FacilityResidentDataService();
        public Action<ContentPage> PushPage;
       
        /// <summary>
        /// Guards the reload in OnAppearing; the three popup navigation handlers reset it to false.
        /// </summary>
        public bool _isDataLoaded;

        public CalendarMain()
        {
            this.InitializeComponent();
            // The FacilityName, UserId and FacilityId properties must be set before this page is
            // built, or the dictionary indexer throws.
            this.lblName.Text = Application.Current.Properties["FacilityName"].ToString().ToUpper();
            this._userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
            this._facilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);
            this._isDataLoaded = false;
        }

        async void RadCalendar_OnAppointmentTapped(object sender, AppointmentTappedEventArgs e)
        {

            var appointment = e.Appointment;

            var viewAppointment = new Portable.Views.ViewAppointment(appointment.Title, appointment.Detail, appointment.StartDate, appointment.EndDate,appointment.IsAllDay);

            // Subscribed on each pushed detail page; ViewAppointment_OperationCompleted removes it
            // again.
            viewAppointment.OperationCompleted += this.ViewAppointment_OperationCompleted;

            await this.Navigation.PushAsync(viewAppointment);
        }

        void ViewAppointment_OperationCompleted(object sender, EventArgs e)
        {
            var viewAppointment = sender as Portable.Views.ViewAppointment;

            // Detaching keeps the finished detail page from still holding this page's handler.
            viewAppointment.OperationCompleted -= this.ViewAppointment_OperationCompleted;
        }

        private void Calendar_OnSelectionChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                _currentDaySelected = (DateTime) e.NewValue;
                this.calendar.DisplayDate = (DateTime) e.NewValue;
            }
        }

        private void Calendar_OnDisplayDateChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<object> e)
        {
            var dateChanged = (DateTime) e.NewValue;
            _currentDaySelected = dateChanged;
            var dateChangedOld = (DateTime) e.PreviousValue;
            // Only month view reloads here, so moving across a month boundary in multi-day view
            // fetches nothing new.
            if (calendar.ViewMode == CalendarViewMode.Month)
            {
                // For example, moving from 31 January to 1 February loads 02-01 to 02-28 (02-29 in
                // a leap year), while moving within January loads nothing.
                if (dateChanged.Month != dateChangedOld.Month)
                {
                    var startDateFilter = new DateTime(dateChanged.Year, dateChanged.Month, 1);
                    var strStartDate = startDateFilter.ToString("MM-dd-yyyy");
                    // DaysInMonth gives the last day, so for April the end string is "04-30-yyyy".
                    var strEndDate = new DateTime(startDateFilter.Year, startDateFilter.Month,DateTime.DaysInMonth(startDateFilter.Year,startDateFilter.Month)).ToString("MM-dd-yyyy");

                    _appointmentModel.LoadData(this._userId, this._facilityId, strStartDate, strEndDate);
                    // Rebinds the calendar to whatever AppointmentData holds once LoadData
                    // returns.
                    calendar.AppointmentsSource = _appointmentModel.AppointmentData;
                }
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!_isDataLoaded)
            {
                _isDataLoaded = true;
                // Resets to the first of the current month, so returning from a list page shows
                // this month rather than the one last viewed.
                _currentDaySelected = new DateTime(DateTime.Now.Year,DateTime.Now.Month,1);
                LoadCalendarData();
            }
            // Records the stack depth when the page is shown; OnDisappearing reads it back for
            // comparison.
            this._navigationStackCount = this.Navigation.NavigationStack.Count;
        }

        protected override async void OnDisappearing()
        {
            var count = this._navigationStackCount;
            var current = this.Navigation.NavigationStack.Count;
        }

        private async void LoadCalendarData()
        {
            // Builds the same month range as the display-date handler; 15 March gives 03-01-yyyy
            // to 03-31-yyyy.
            var startDateFilter = new DateTime(_currentDaySelected.Year, _currentDaySelected.Month, 1);
            var strStartDate = startDateFilter.ToString("MM-dd-yyyy");
            var strEndDate = new DateTime(startDateFilter.Year, startDateFilter.Month, DateTime.DaysInMonth(startDateFilter.Year, startDateFilter.Month)).ToString("MM-dd-yyyy");

            _appointmentModel.LoadData(this._userId, this._facilityId, strStartDate, strEndDate);
            this.calendar.AppointmentsSource = _appointmentModel.AppointmentData;

        }
        private async void OnBtnMonthClicked(object sender,EventArgs args)
        {
            calendar.ViewMode = CalendarViewMode.Month;
            // Hidden while in month view; Calendar_OnCellTapped shows it again after switching to
            // multi-day view.
            BtnMonth.IsVisible = false;
            
        }
        private async void OnBtnRefreshClicked(object sender, EventArgs args)
        {
            this.LoadCalendarData();
        }

        private void Calendar_OnCellTapped(object sender, CalendarCell e)
        {

            calendar.ViewMode = CalendarViewMode.MultiDay;
            var dateCell = e as CalendarDateCell;
            // Rebuilding from year, month and day drops any time part of the cell date.
            calendar.SelectedDate = new DateTime(dateCell.Date.Year, dateCell.Date.Month, dateCell.Date.Day);
            BtnMonth.IsVisible = true;
            
        }

        private void ClosePopup(object sender, EventArgs e)
        {
            popup.IsOpen = false;
        }

        private void ShowPopup(object sender, EventArgs e)
        {
            popup.IsOpen = true;
        }

        private async void TapGestureHoliday_OnTapped(object sender, EventArgs e)
        {
            popup.IsOpen = false;
            var holidayPage = new HolidayList();
            // Clearing the flag makes OnAppearing reload the current month when this page shows
            // again.
            _isDataLoaded = false;
            await this.Navigation.PushAsync(holidayPage);
        }

        private async void TapGestureAppointment_OnTapped(object sender, EventArgs e)
        {
            popup.IsOpen = false;
            var appointmentPage = new AppointmentPages.AppointmentList();
            _isDataLoaded = false;
            await this.Navigation.PushAsync(appointmentPage);
        }

        private async void TapGestureEvent_OnTapped(object sender, EventArgs e)
        {
            popup.IsOpen = false;
            var eventPage = new EventPages.EventList();
            _isDataLoaded = false;
            await this.Navigation.PushAsync(eventPage);
        }
    }
}
