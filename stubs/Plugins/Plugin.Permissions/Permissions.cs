// Stand-in for Plugin.Permissions (not the real product): plain, no device; see README.md.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    // The user grants every permission but those a test put in CrossPermissions.Refused.
    class Permissions : IPermissions
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Status(permission));

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            return Task.FromResult(permissions.Distinct().ToDictionary(p => p, Status));
        }

        static PermissionStatus Status(Permission permission) =>
            CrossPermissions.Refused.Contains(permission) ? PermissionStatus.Denied : PermissionStatus.Granted;
    }
}
