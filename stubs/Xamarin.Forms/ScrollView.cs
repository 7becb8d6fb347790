// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
namespace Xamarin.Forms
{
    // Content (from ContentView) is its one child; there is nothing to scroll here.
    public class ScrollView : ContentView
    {
    }
}
