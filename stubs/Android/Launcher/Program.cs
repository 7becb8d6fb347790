// Stand-in for Android starting the app (not the real product): it creates the activity marked
// MainLauncher, as Android does when the user taps the app's icon, and prints the page shown.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Xamarin.Forms;

namespace Android.Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 0)
                JaldaRix.Core.Helpers.RestClient._apiUrl = args[0];
            Launch();
            Thread.Sleep(500);
            Console.WriteLine(Describe(Application.Current.MainPage));
            return 0;
        }

        // Creates the app's main activity and lets Android create it: the app starts.
        public static Activity Launch()
        {
            var main = typeof(JaldaRix.Android.MainActivity).Assembly.GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(main);
            activity.SendCreate();
            return activity;
        }

        // The page on the screen, with the pages that hold it: "MstrPageFranchisee > NavigationPage > PageHome".
        public static string Describe(Page page)
        {
            switch (page)
            {
                case null:
                    return "(no page)";
                case FlyoutPage flyout:
                    return Name(flyout) + " > " + Describe(flyout.Detail);
                case NavigationPage navigation:
                    return Name(navigation) + " > " + Describe(navigation.CurrentPage);
                case TabbedPage tabbed:
                    return Name(tabbed) + " [" + string.Join(", ", tabbed.Children.Select(c => c.Title)) + "] > " + Describe(tabbed.CurrentPage);
                default:
                    return Name(page);
            }
        }

        static string Name(Page page) => page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"");
    }
}
