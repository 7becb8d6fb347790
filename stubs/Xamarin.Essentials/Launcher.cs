// Stand-in for Xamarin.Essentials (not the real product): plain, no device; see README.md.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    // Opens nothing: it records each URI the app asked to open, for a test to read, and answers true.
    public static class Launcher
    {
        public static readonly List<Uri> OpenedUris = new List<Uri>();

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Record(uri);
            return Task.FromResult(true);
        }

        public static Task OpenAsync(Uri uri)
        {
            Record(uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        static void Record(Uri uri)
        {
            lock (OpenedUris)
                OpenedUris.Add(uri);
        }
    }
}
