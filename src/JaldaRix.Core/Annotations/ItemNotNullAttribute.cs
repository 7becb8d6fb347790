using System;

namespace JaldaRix.Core.Annotations
{
    // The value, when it is a collection or a task, holds no null item.
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Delegate)]
    public sealed class ItemNotNullAttribute : Attribute
    {
    }
}
