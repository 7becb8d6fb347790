// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
namespace Telerik.XamarinForms.Input
{
    public enum CalendarViewMode
    {
        Month,
        MultiDay,
        Day
    }

    public enum CalendarSelectionMode
    {
        Single
    }
}
