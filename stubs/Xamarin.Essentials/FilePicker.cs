// Stand-in for Xamarin.Essentials (not the real product): plain, no device; see README.md.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    // The user's choice is played by a test: PickAsync answers the next file of FilesToPick,
    // or null (the user cancelled) when none is queued.
    public static class FilePicker
    {
        public static readonly Queue<FileResult> FilesToPick = new Queue<FileResult>();

        /// <summary>
        /// options is ignored here; Xamarin.Essentials filters the offered files by its FileTypes.
        /// </summary>
        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            lock (FilesToPick)
                return Task.FromResult(FilesToPick.Count > 0 ? FilesToPick.Dequeue() : null);
        }
    }

    public class PickOptions
    {
        public FilePickerFileType FileTypes { get; set; }
        public string PickerTitle { get; set; }
    }
}
