// Stand-in for Plugin.Permissions (not the real product): plain, no device; see README.md.
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new Permissions();
    }
}
