// Stand-in for Plugin.Permissions (not the real product): plain, no device; see README.md.
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
        Restricted
    }
}
