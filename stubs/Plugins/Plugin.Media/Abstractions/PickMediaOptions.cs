// Stand-in for Plugin.Media (not the real product): plain, no device; see README.md.
namespace Plugin.Media.Abstractions
{
    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public enum PhotoSize
    {
        Full,
        Medium
    }
}
