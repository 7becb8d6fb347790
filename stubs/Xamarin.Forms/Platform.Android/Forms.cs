// Stand-in for Xamarin.Forms.Platform.Android (not the real product): no device; see README.md.
using Android.App;
using Android.OS;

namespace Xamarin.Forms
{
    /// <summary>
    /// Xamarin.Forms's Init sets up its Android platform; this one does nothing.
    /// </summary>
    public static class Forms
    {
        // Nothing to set up here; a head calls it before LoadApplication.
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}
