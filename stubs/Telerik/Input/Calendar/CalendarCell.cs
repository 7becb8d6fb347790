// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;

namespace Telerik.XamarinForms.Input.Calendar
{
    // What RadCalendar.CellTapped hands over.
    public class CalendarCell
    {
    }

    public class CalendarDateCell : CalendarCell
    {
        public CalendarDateCell(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; }
    }
}
