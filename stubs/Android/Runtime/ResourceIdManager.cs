// Stand-in for Android (not the real product): no device; see README.md.
namespace Android.Runtime
{
    // The generated Resource classes call this; there are no resource ids to update here.
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
