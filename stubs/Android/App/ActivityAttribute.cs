// Stand-in for Android (not the real product): no device; see README.md.
using System;

namespace Android.App
{
    // Declares an activity; MainLauncher marks the one Android starts.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }
}
