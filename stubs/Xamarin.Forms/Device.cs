// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";

        // Stand-in: the URIs the app asked the device to open, for a test to read.
        public static readonly List<Uri> OpenedUris = new List<Uri>();

        public static string RuntimePlatform => Android;

        // There is no UI thread here: the action runs at once.
        public static void BeginInvokeOnMainThread(Action action) => action();

        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Large: return 22;
                default: return 18;
            }
        }

        public static void OpenUri(Uri uri)
        {
            lock (OpenedUris)
                OpenedUris.Add(uri);
        }
    }

    public enum NamedSize
    {
        Default,
        Micro,
        Small,
        Medium,
        Large
    }
}
