// Stand-in for Plugin.Permissions (not the real product): plain, no device; see README.md.
using System.Collections.Generic;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        // The user's answer is played by a test: a permission put here is denied, any other granted.
        public static readonly HashSet<Permission> Refused = new HashSet<Permission>();

        public static IPermissions Current { get; } = new Permissions();
    }
}
