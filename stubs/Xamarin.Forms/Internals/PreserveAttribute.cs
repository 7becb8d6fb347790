// Stand-in for Xamarin.Forms (not the real product): the linker hint the models carry.
using System;

namespace Xamarin.Forms.Internals
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }
}
