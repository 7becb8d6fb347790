// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    // A value that differs by platform; it turns into the value for Device.RuntimePlatform.
    [ContentProperty(nameof(Platforms))]
    public class OnPlatform<T> : IOnPlatform
    {
        T _iOS;
        T _android;
        bool _iOSSet;
        bool _androidSet;

        public IList<On> Platforms { get; } = new List<On>();

        public T Default { get; set; }

        public T iOS
        {
            get => _iOS;
            set
            {
                _iOS = value;
                _iOSSet = true;
            }
        }

        public T Android
        {
            get => _android;
            set
            {
                _android = value;
                _androidSet = true;
            }
        }

        Type IOnPlatform.ValueType => typeof(T);

        object IOnPlatform.Value => (T)this;

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            var platform = Device.RuntimePlatform;
            var on = onPlatform.Platforms.FirstOrDefault(o => o.Platform != null && o.Platform.Any(p => p.Trim() == platform));
            if (on != null)
                return (T)TypeConversion.ConvertTo(on.Value, typeof(T));
            if (platform == Device.Android && onPlatform._androidSet)
                return onPlatform._android;
            if (platform == Device.iOS && onPlatform._iOSSet)
                return onPlatform._iOS;
            return onPlatform.Default;
        }
    }

    public class On
    {
        // The platform names: XAML gives them as a comma list ("Android, UWP").
        public IList<string> Platform { get; set; }

        public object Value { get; set; }
    }
}

namespace Xamarin.Forms.Internals
{
    // What the XAML loader needs of any OnPlatform<T>.
    interface IOnPlatform
    {
        Type ValueType { get; }
        IList<On> Platforms { get; }
        object Value { get; }
    }
}
