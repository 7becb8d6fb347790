// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime
    }
}
