// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    /// <summary>
    /// No BasedOn, Triggers or Class here, unlike the Style of Xamarin.Forms.
    /// </summary>
    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void ApplyTo(BindableObject target)
        {
            foreach (var setter in Setters)
                if (setter.Property != null && setter.Property.DeclaringType.IsInstanceOfType(target))
                    target.SetValue(setter.Property, setter.Value);
        }
    }

    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }
}
