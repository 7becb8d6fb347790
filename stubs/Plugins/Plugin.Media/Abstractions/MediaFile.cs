// Stand-in for Plugin.Media (not the real product): plain, no device; see README.md.
using System.IO;

namespace Plugin.Media.Abstractions
{
    // A picked photo: a file on disk.
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }
}
