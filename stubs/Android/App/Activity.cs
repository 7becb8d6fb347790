// Stand-in for Android (not the real product): no device; see README.md.
using Android.OS;

namespace Android.App
{
    public class Activity
    {
        // Android creating the activity: the launcher (or a test) calls it once, as the system would.
        public void SendCreate(Bundle savedInstanceState = null) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }
}
