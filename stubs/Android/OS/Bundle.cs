// Stand-in for Android (not the real product): no device; see README.md.
namespace Android.OS
{
    // The state an activity saved; nothing is saved here.
    public class Bundle
    {
    }
}
