// Stand-in for Plugin.Media (not the real product): plain, no device; see README.md.
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    class Media : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            lock (CrossMedia.PhotosToPick)
                return Task.FromResult(CrossMedia.PhotosToPick.Count > 0 ? CrossMedia.PhotosToPick.Dequeue() : null);
        }
    }
}
