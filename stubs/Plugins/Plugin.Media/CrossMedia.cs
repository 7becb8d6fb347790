// Stand-in for Plugin.Media (not the real product): plain, no device; see README.md.
using System.Collections.Generic;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        // The user's choice is played by a test: PickPhotoAsync answers the next photo queued here,
        // or null (the user cancelled) when none is.
        public static readonly Queue<MediaFile> PhotosToPick = new Queue<MediaFile>();

        public static IMedia Current { get; } = new Media();
    }
}
