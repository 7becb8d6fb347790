// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Xamarin.Forms
{
    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public bool IsClippedToBounds { get; set; }

        // Lets a subclass keep one element as its child, as Content.
        protected void ReplaceChild(Element old, Element value)
        {
            RemoveLogicalChild(old);
            AddLogicalChild(value);
        }
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout()
        {
            var children = new ObservableCollection<T>();
            children.CollectionChanged += OnChildrenChanged;
            Children = children;
        }

        public IList<T> Children { get; }

        void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in e.OldItems ?? new List<T>())
                RemoveLogicalChild((Element)item);
            foreach (var item in e.NewItems ?? new List<T>())
                AddLogicalChild((Element)item);
        }
    }

    /// <summary>
    /// Xamarin.Forms derives ContentView from TemplatedView, which can take a ControlTemplate; this
    /// stub derives straight from Layout and has no template.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class ContentView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView),
            propertyChanged: (b, o, n) => ((ContentView)b).ReplaceChild((Element)o, (Element)n));

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
    }
}
