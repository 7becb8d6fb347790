// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        public View()
        {
            var recognizers = new ObservableCollection<IGestureRecognizer>();
            recognizers.CollectionChanged += (s, e) =>
            {
                foreach (var item in e.NewItems ?? new List<IGestureRecognizer>())
                    if (item is Element element)
                        AddLogicalChild(element);
                foreach (var item in e.OldItems ?? new List<IGestureRecognizer>())
                    if (item is Element element)
                        RemoveLogicalChild(element);
            };
            GestureRecognizers = recognizers;
        }

        public Thickness Margin
        {
            get => (Thickness)GetValue(MarginProperty);
            set => SetValue(MarginProperty, value);
        }

        public LayoutOptions HorizontalOptions
        {
            get => (LayoutOptions)GetValue(HorizontalOptionsProperty);
            set => SetValue(HorizontalOptionsProperty, value);
        }

        public LayoutOptions VerticalOptions
        {
            get => (LayoutOptions)GetValue(VerticalOptionsProperty);
            set => SetValue(VerticalOptionsProperty, value);
        }

        public IList<IGestureRecognizer> GestureRecognizers { get; }
    }

    /// <summary>
    /// Empty here; in Xamarin.Forms it extends INotifyPropertyChanged.
    /// </summary>
    public interface IGestureRecognizer
    {
    }
}
