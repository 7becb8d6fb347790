// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms.Internals
{
    // Turns a value into the type a property wants, as bindings and the XAML loader need it.
    public static class TypeConversion
    {
        public static object ConvertTo(object value, Type type)
        {
            if (type == typeof(object))
                return value;
            var underlying = Nullable.GetUnderlyingType(type);
            if (value == null)
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            var target = underlying ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            var implicitOp = FindImplicit(target, value.GetType(), target) ?? FindImplicit(value.GetType(), value.GetType(), target);
            if (implicitOp != null)
                return implicitOp.Invoke(null, new[] { value });
            if (target == typeof(string))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            if (target.IsEnum)
                return value is string s ? Enum.Parse(target, s.Trim(), true) : Enum.ToObject(target, value);
            if (value is string text && target == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            if (value is string text2 && string.IsNullOrWhiteSpace(text2) && underlying != null)
                return null;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target, value is string ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture);
            throw new InvalidCastException($"Cannot convert {value.GetType().Name} to {type.Name}");
        }

        // An implicit operator declared by the type 'declaring' that turns a 'from' into a 'to'.
        internal static MethodInfo FindImplicit(Type declaring, Type from, Type to)
        {
            return declaring.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && to.IsAssignableFrom(m.ReturnType)
                    && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));
        }
    }
}
