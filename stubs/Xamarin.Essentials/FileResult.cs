// Stand-in for Xamarin.Essentials (not the real product): plain, no device; see README.md.
using System.IO;

namespace Xamarin.Essentials
{
    // A picked file: the app reopens FullPath to upload it.
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }
        public string FileName { get; }
    }
}
