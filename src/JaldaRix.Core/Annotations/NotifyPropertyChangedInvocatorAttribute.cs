using System;

namespace JaldaRix.Core.Annotations
{
    // Marks the method that raises PropertyChanged for the property it is given.
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
