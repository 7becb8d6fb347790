using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Permissions;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldaRix.Tests.Support
{
    // The user's side of the phone: starts the app as the launcher does, reads what the screen shows,
    // plays the user and waits (bounded) for the app's async handlers to finish.
    public static class Phone
    {
        private static readonly TimeSpan _patience = TimeSpan.FromSeconds(15);

        // What the app threw from its async void handlers on the main thread (on a phone: a crash), oldest
        // first; also what a handler still running throws once its test has stopped the API.
        public static readonly List<Exception> Crashes = new List<Exception>();

        // A fresh start of the app; the device's stored properties are wiped unless kept.
        public static Application Launch(bool keepProperties = false)
        {
            lock (Crashes)
                Crashes.Clear();
            // On the first launch there is no current application and nothing to clear.
            if (!keepProperties && Application.Current != null)
                Application.Current.Properties.Clear();
            // Under the lock that Alerts reads with, so a reader never sees the list half cleared.
            lock (Page.Alerts)
            {
                Page.Alerts.Clear();
                Page.AlertAnswers.Clear();
            }
            Launcher.OpenedUris.Clear();
            Device.OpenedUris.Clear();
            FilePicker.FilesToPick.Clear();
            CrossMedia.PhotosToPick.Clear();
            CrossPermissions.Refused.Clear();
            // After the clears, so the new app starts with no leftover alerts, queued answers,
            // picks or refusals.
            global::Android.Launcher.Program.Launch();
            return Application.Current;
        }

        // Starts the app and signs in; returns once the role's home is shown.
        public static async Task<Page> SignIn(string username, string password)
        {
            Launch();
            var login = Shown;
            login.Named<RadEntry>("TxtUsername").Text = username;
            login.Named<RadEntry>("TxtPassword").Text = password;
            login.Named<RadButton>("BtnLogin").SendClicked();
            // Only the main page is checked: an alert from a failed sign-in leaves Login in place
            // and this times out.
            await Until(() => !(Application.Current.MainPage is JaldaRix.Portable.Login), "the home page after signing in");
            return await Settled();
        }

        // The page on the screen: the top modal page, or the main page down to its current content page.
        public static Page Shown
        {
            get
            {
                // LastOrDefault gives null when no modal is open, so the main page is used.
                var page = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage;
                while (true)
                {
                    switch (page)
                    {
                        // Loops so nested containers unwrap fully, e.g. flyout, then navigation,
                        // then tabbed, then the content page.
                        case FlyoutPage flyout:
                            page = flyout.Detail;
                            break;
                        case NavigationPage navigation:
                            page = navigation.CurrentPage;
                            break;
                        case TabbedPage tabbed:
                            page = tabbed.CurrentPage;
                            break;
                        default:
                            return page;
                    }
                }
            }
        }

        // The shown page once it has loaded: none of its busy indicators is busy.
        public static async Task<Page> Settled()
        {
            // Shown is read again on each poll, so a page that changes while loading is followed.
            await Until(() => !Shown.Descendants().OfType<RadBusyIndicator>().Any(b => b.IsBusy), "the page to finish loading");
            return Shown;
        }

        // Waits until a page of type T is on the screen and has loaded.
        public static async Task<T> ShownAs<T>() where T : Page
        {
            await Until(() => Shown is T, "a " + typeof(T).Name + " on the screen");
            // Settled reads the screen again; if the page changed after the check the cast throws.
            return (T)await Settled();
        }

        public static async Task Until(Func<bool> condition, string what)
        {
            var deadline = DateTime.UtcNow + _patience;
            // Checked before the first delay, so a condition already true returns at once;
            // otherwise polled every 20 ms up to _patience.
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("Waited in vain for " + what + "; the screen shows " + global::Android.Launcher.Program.Describe(Application.Current.MainPage)
                        + "; alerts: " + string.Join(" | ", Alerts) + "; crashes: " + string.Join(" | ", Crashes.Select(c => c.Message)));
                await Task.Delay(20);
            }
        }

        public static IReadOnlyList<AlertRecord> Alerts
        {
            get
            {
                // A copy, so callers can index it while the app adds alerts.
                lock (Page.Alerts)
                    return Page.Alerts.ToList();
            }
        }

        // Waits for the next alert after the ones already seen.
        public static async Task<AlertRecord> AlertAfter(int seen)
        {
            await Until(() => Alerts.Count > seen, "an alert");
            // Zero-based: with seen = 2 this is the third alert.
            return Alerts[seen];
        }

        // A named control: an x:Name of the page's XAML, or a field of a page whose UI is built in code.
        public static T Named<T>(this Element root, string name)
        {
            // A XAML name holding another type falls through to the field search.
            if (root.FindByName(name) is T found)
                return found;
            for (var type = root.GetType(); type != null; type = type.BaseType)
            {
                // DeclaredOnly with the walk up the base types reaches private fields declared in
                // base classes; the cast throws if the field holds another type.
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null)
                    return (T)field.GetValue(root);
            }
            throw new ArgumentException(root.GetType().Name + " has no control named " + name);
        }

        /// <summary>
        /// Depth first, each element before its children.
        /// </summary>
        public static IEnumerable<Element> Descendants(this Element root)
        {
            foreach (var child in root.LogicalChildren)
            {
                yield return child;
                foreach (var descendant in child.Descendants())
                    yield return descendant;
            }
        }

        // The user taps a view: the tap recognizer on it fires.
        public static void Tap(this View view)
        {
            // Single throws unless the view has exactly one tap recognizer.
            view.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped();
        }

        // The visible texts of the labels under an element.
        public static List<string> Texts(this Element root) =>
            root.Descendants().OfType<Label>().Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)).Select(l => l.Text).ToList();
    }
}
