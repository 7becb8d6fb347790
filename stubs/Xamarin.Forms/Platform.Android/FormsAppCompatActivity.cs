// Stand-in for Xamarin.Forms.Platform.Android (not the real product): no device; see README.md.
using Android.App;

namespace Xamarin.Forms.Platform.Android
{
    // The activity that hosts a Xamarin.Forms app.
    public class FormsAppCompatActivity : Activity
    {
        // Makes the app the running one (Application.Current) and starts it: its OnStart runs.
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            // Xamarin.Forms starts the app later, from the activity's own OnStart.
            application.SendStart();
        }
    }
}
