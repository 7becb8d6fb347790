// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;

namespace Xamarin.Forms.Internals
{
    // The x:Name'd objects of one XAML file.
    public sealed class NameScope
    {
        readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public void RegisterName(string name, object scopedElement)
        {
            _names[name] = scopedElement;
        }

        public object FindByName(string name)
        {
            return _names.TryGetValue(name, out var value) ? value : null;
        }
    }
}
