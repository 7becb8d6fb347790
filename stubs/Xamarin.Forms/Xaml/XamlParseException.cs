// Stand-in for Xamarin.Forms (not the real product): the XAML loader's error; see README.md.
using System;

namespace Xamarin.Forms.Xaml
{
    // A XAML file that the loader cannot build: the message names the file, line, element and attribute.
    public sealed class XamlParseException : Exception
    {
        public XamlParseException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
