/*
 * Pairs an activity category id with its name, kept serializable and safe from the Xamarin linker.
 */
using System;
using Xamarin.Forms.Internals;

namespace JaldaRix.Core.Model
{
    [Serializable]
    [Preserve(AllMembers = true)]
    public class ActivityLogCategory
    {
        public int ActivityLogCategoryId { get; set; }
        public string CategoryName { get; set; }
    }
}
