// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;

namespace Xamarin.Forms
{
    // Names the property that the XAML loader fills with an element's child elements.
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
