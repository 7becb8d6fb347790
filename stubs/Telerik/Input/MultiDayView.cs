// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class MultiDayViewSettings
    {
        public int VisibleDays { get; set; }
        public bool IsCurrentTimeIndicatorVisible { get; set; }
        public bool IsWeekendVisible { get; set; }
    }

    public class MultiDayViewStyle
    {
        public Color AllDayAreaBackgroundColor { get; set; }
        public Color AllDayAppointmentBackgroundColor { get; set; }
        public Color AllDayAppointmentTextColor { get; set; }
        public double AllDayAppointmentFontSize { get; set; }
        public Color AllDayLabelTextColor { get; set; }
        public double AllDayLabelFontSize { get; set; }
    }
}
