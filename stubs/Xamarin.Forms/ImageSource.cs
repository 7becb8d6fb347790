// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.IO;

namespace Xamarin.Forms
{
    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };

        /// <summary>
        /// Xamarin.Forms throws ArgumentException for a relative Uri; this stub wraps any Uri it is
        /// given.
        /// </summary>
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };

        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = stream };

        public static implicit operator ImageSource(string source) =>
            source == null ? null
            : Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? FromUri(uri) : FromFile(source);

        public static implicit operator ImageSource(Uri uri) => uri == null ? null : FromUri(uri);
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }

        public static implicit operator FileImageSource(string file) => new FileImageSource { File = file };
    }

    public sealed class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
        public bool CachingEnabled { get; set; } = true;
    }

    public sealed class StreamImageSource : ImageSource
    {
        public Func<Stream> Stream { get; set; }
    }

    public class FontImageSource : ImageSource
    {
        public string FontFamily { get; set; }
        public string Glyph { get; set; }
        public Color Color { get; set; }
        public double Size { get; set; } = 30;
    }
}
