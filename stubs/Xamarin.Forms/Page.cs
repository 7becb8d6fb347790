// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page));
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));

        // Stand-in: every alert the app showed, for a test to read, oldest first.
        public static readonly List<AlertRecord> Alerts = new List<AlertRecord>();

        // Stand-in: the answers a test gives to the next two-button alerts; accept when none is left.
        public static readonly Queue<bool> AlertAnswers = new Queue<bool>();

        bool _appeared;

        public Page()
        {
            PageNavigation = new PageNavigation(this);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        // True while the page is on the screen.
        public bool IsShown => _appeared;

        internal INavigation PageNavigation { get; }

        /// <summary>
        /// This returns a completed task at once. In Xamarin.Forms the task ends only when the user
        /// dismisses the alert.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Record(title, message, null, cancel);
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            Record(title, message, accept, cancel);
            lock (Alerts)
                return Task.FromResult(AlertAnswers.Count == 0 || AlertAnswers.Dequeue());
        }

        void Record(string title, string message, string accept, string cancel)
        {
            lock (Alerts)
                Alerts.Add(new AlertRecord(this, title, message, accept, cancel));
        }

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        internal virtual void SendAppearing()
        {
            if (_appeared)
                return;
            _appeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        internal virtual void SendDisappearing()
        {
            if (!_appeared)
                return;
            _appeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }
    }

    // Stand-in: one alert as the user saw it.
    public sealed class AlertRecord
    {
        public AlertRecord(Page page, string title, string message, string accept, string cancel)
        {
            Page = page;
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
        }

        public Page Page { get; }
        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }

        public override string ToString() => Title + ": " + Message;
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage),
            propertyChanged: (b, o, n) => ((ContentPage)b).ReplaceContent((Element)o, (Element)n));

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        void ReplaceContent(Element old, Element value)
        {
            RemoveLogicalChild(old);
            AddLogicalChild(value);
        }
    }
}
