/*
 * Shows a facility's appointments for the current user on a calendar, one month at a time. The
 * user and facility ids are read from application properties when the page is built, so both must
 * be set before it is created. The first appearance loads the current month. After that, moving to
 * another month in month view, or pressing refresh, reloads that month and rebinds the calendar.
 * Tapping a date switches to day view and reveals a button back to month view, and tapping an
 * appointment opens its details on a separate page.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using JaldaRix.Portable.ViewModel;
using System;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarEvent : ContentPage
    {
        /// <summary>
        /// Holds the appointments of the month loaded last; its AppointmentData is bound to the
        /// calendar after each load.
        /// </summary>
        AppointmentModel _appointmentModel = new AppointmentModel();
        int _userId, _facilityId;

        FacilityEventDataService _facilityEventDataService = new FacilityEventDataService();
        FacilityResidentDataService _facilityResidentDataService = new FacilityResidentDataService();

        int _navigationStackCount;
        /// <summary>
        /// Date whose month LoadCalendarData loads; selection and display changes keep it current.
        /// </summary>
        DateTime _currentDaySelected;
        public Action<ContentPage> PushPage;

        /// <summary>
        /// Set on first appearance so that returning from ViewAppointment does not reload the
        /// month.
        /// </summary>
        public bool _isDataLoaded;

        public CalendarEvent()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // The Properties indexer throws if either key is absent.
            _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
            _facilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);

            _isDataLoaded = false;
        }

        private async  void RadCalendar_OnAppointmentTapped(object sender, AppointmentTappedEventArgs e)
        {
            IAppointment appointment = e.Appointment;
            var page = new ViewAppointment(appointment.Title, appointment.Detail, appointment.StartDate, appointment.EndDate, appointment.IsAllDay);
            // The handler unsubscribes itself when the detail page reports completion, so the page
            // holds no subscription afterwards.
            page.OperationCompleted += ViewAppointment_OperationCompleted;
            await Navigation.PushAsync(page);
        }

        private void ViewAppointment_OperationCompleted(object sender, EventArgs e)
        {
            ViewAppointment page = (sender as ViewAppointment);
            page.OperationCompleted -= ViewAppointment_OperationCompleted;
        }

        private void Calendar_OnSelectionChanged(object sender, ValueChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                _currentDaySelected = (DateTime)e.NewValue;
                // Moving the display date can raise Calendar_OnDisplayDateChanged, which reloads
                // data if the month differs.
                calendar.DisplayDate = (DateTime)e.NewValue;
            }
        }

        private void Calendar_OnDisplayDateChanged(object sender, ValueChangedEventArgs<object> e)
        {
            var ddNew = (DateTime)e.NewValue;
            _currentDaySelected = ddNew;
            var ddOld = (DateTime)e.PreviousValue;

            // Reloads only in month view when the month number changes, e.g. moving from 15 March
            // to 3 April loads April.
            if (calendar.ViewMode == CalendarViewMode.Month && ddNew.Month != ddOld.Month)
            {
                var firstDate = new DateTime(ddNew.Year, ddNew.Month, 1);
                var stringStart = firstDate.ToString("MM-dd-yyyy");
                // Last day comes from DaysInMonth, e.g. February 2024 gives the range "02-01-2024"
                // to "02-29-2024".
                var stringEnd = new DateTime(firstDate.Year, firstDate.Month, DateTime.DaysInMonth(firstDate.Year, firstDate.Month)).ToString("MM-dd-yyyy");
                _appointmentModel.LoadData(_userId, _facilityId, stringStart, stringEnd);
                calendar.AppointmentsSource = _appointmentModel.AppointmentData;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!_isDataLoaded)
            {
                _isDataLoaded = true;
                // Starts at the first of the current month, so the initial load covers the whole
                // month.
                _currentDaySelected = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                LoadCalendarData();
            }

            // get the number of navigation stack count
            _navigationStackCount = Navigation.NavigationStack.Count;
        }

        protected override async void OnDisappearing()
        {
            int currentCount = _navigationStackCount;
            var navCount = Navigation.NavigationStack.Count;
        }

        private async void LoadCalendarData()
        {           
            // Uses only the year and month of _currentDaySelected, so refresh reloads the month
            // last selected or displayed.
            var firstDate = new DateTime(_currentDaySelected.Year, _currentDaySelected.Month, 1);
            var stringStart = firstDate.ToString("MM-dd-yyyy");
            var stringEnd = new DateTime(firstDate.Year, firstDate.Month, DateTime.DaysInMonth(firstDate.Year, firstDate.Month)).ToString("MM-dd-yyyy");
            _appointmentModel.LoadData(_userId, _facilityId, stringStart, stringEnd);
            calendar.AppointmentsSource = _appointmentModel.AppointmentData;
        }

        private async void OnBtnMonthClicked(object sender, EventArgs args)
        {
            // The month button only makes sense in day view, so it hides once month view is
            // restored.
            calendar.ViewMode = CalendarViewMode.Month;
            BtnMonth.IsVisible = false;
        }

        private async void OnBtnRefreshClicked(object sender, EventArgs args)
        {            
            LoadCalendarData();
        }

        private void Calendar_OnCellTapped(object sender, CalendarCell e)
        {
            calendar.ViewMode = CalendarViewMode.Day;
            var cell = e as CalendarDateCell;
            // Setting the selected date also runs Calendar_OnSelectionChanged, which moves the
            // display date to the tapped day.
            calendar.SelectedDate = new DateTime(cell.Date.Year, cell.Date.Month, cell.Date.Day);
            BtnMonth.IsVisible = true;
        }
    }
}
