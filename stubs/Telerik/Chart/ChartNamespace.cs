// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
namespace Telerik.XamarinForms.Chart
{
    // The app names this namespace in a `using` but uses none of its types; this keeps the namespace in being.
    static class ChartNamespace
    {
    }
}
