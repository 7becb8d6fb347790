// Stand-in for Xamarin.Forms (not the real product): the XAML attributes the pages carry; see README.md.
using System;

namespace Xamarin.Forms.Xaml
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }
}
