// Stand-in for Xamarin.Essentials (not the real product): plain, no device; see README.md.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    // The file types a picker offers, by platform; the stand-in's picker offers what a test queued.
    public class FilePickerFileType
    {
        /// <summary>
        /// The argument is dropped here; Xamarin.Essentials keeps it per platform.
        /// </summary>
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
        }
    }
}
