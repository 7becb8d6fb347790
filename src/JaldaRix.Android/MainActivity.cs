/*
 * The activity Android starts, marked MainLauncher. On creation it runs the base setup, then
 * initializes Xamarin.Forms with this activity, and only then loads the shared App.
 */
using Android.App;
using Android.OS;
using JaldaRix.Portable;
using Xamarin.Forms.Platform.Android;

namespace JaldaRix.Android
{
    [Activity(Label = "JaldaRix", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
