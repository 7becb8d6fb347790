// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Input.Calendar;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    // Keeps the appointments it shows (Appointments) in step with AppointmentsSource, which the pages
    // assign before they fill it. DisplayDate and SelectedDate raise their events when they change;
    // SendAppointmentTapped and SendCellTapped play the user.
    public class RadCalendar : View
    {
        public static readonly BindableProperty AppointmentsSourceProperty = BindableProperty.Create(nameof(AppointmentsSource), typeof(IEnumerable), typeof(RadCalendar),
            propertyChanged: (b, o, n) => ((RadCalendar)b).OnAppointmentsSourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty DisplayDateProperty = BindableProperty.Create(nameof(DisplayDate), typeof(DateTime), typeof(RadCalendar), DateTime.Today,
            propertyChanged: (b, o, n) => ((RadCalendar)b).DisplayDateChanged?.Invoke(b, new ValueChangedEventArgs<object>(o, n)));
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(RadCalendar),
            propertyChanged: (b, o, n) => ((RadCalendar)b).SelectionChanged?.Invoke(b, new ValueChangedEventArgs<object>(o, n)));
        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(nameof(ViewMode), typeof(CalendarViewMode), typeof(RadCalendar), CalendarViewMode.Month);

        IReadOnlyList<IAppointment> _appointments = new List<IAppointment>();

        public IEnumerable AppointmentsSource
        {
            get => (IEnumerable)GetValue(AppointmentsSourceProperty);
            set => SetValue(AppointmentsSourceProperty, value);
        }

        public DateTime DisplayDate
        {
            get => (DateTime)GetValue(DisplayDateProperty);
            set => SetValue(DisplayDateProperty, value);
        }

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        /// <summary>
        /// ViewMode, like SelectionMode and the two multi-day settings below, is only stored: this
        /// stub draws nothing and never reads them, so changing them alters neither Appointments
        /// nor any event, whereas Telerik's calendar switches or restyles the view it shows.
        /// </summary>
        public CalendarViewMode ViewMode
        {
            get => (CalendarViewMode)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        public CalendarSelectionMode SelectionMode { get; set; }
        public MultiDayViewSettings MultiDayViewSettings { get; set; }
        public MultiDayViewStyle MultiDayViewStyle { get; set; }

        // Stand-in: the appointments the calendar shows now.
        public IReadOnlyList<IAppointment> Appointments => _appointments;

        public event EventHandler<AppointmentTappedEventArgs> AppointmentTapped;
        public event EventHandler<CalendarCell> CellTapped;
        public event EventHandler<ValueChangedEventArgs<object>> DisplayDateChanged;
        public event EventHandler<ValueChangedEventArgs<object>> SelectionChanged;

        // The user taps an appointment.
        public void SendAppointmentTapped(IAppointment appointment)
        {
            AppointmentTapped?.Invoke(this, new AppointmentTappedEventArgs(appointment));
        }

        // The user taps the cell of a day: the day is selected, then CellTapped is raised.
        public void SendCellTapped(DateTime date)
        {
            SelectedDate = date.Date;
            CellTapped?.Invoke(this, new CalendarDateCell(date.Date));
        }

        void OnAppointmentsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNotifier)
                oldNotifier.CollectionChanged -= OnAppointmentsChanged;
            if (newSource is INotifyCollectionChanged newNotifier)
                newNotifier.CollectionChanged += OnAppointmentsChanged;
            ReadAppointments();
        }

        void OnAppointmentsChanged(object sender, NotifyCollectionChangedEventArgs e) => ReadAppointments();

        void ReadAppointments()
        {
            _appointments = AppointmentsSource?.OfType<IAppointment>().ToList() ?? new List<IAppointment>();
        }
    }
}
