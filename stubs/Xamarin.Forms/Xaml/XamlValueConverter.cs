// Stand-in for Xamarin.Forms (not the real product): how XAML attribute text becomes a value; see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    // Generic rules, so that the stand-ins' own value types need no code here: a static member of the
    // type by that name (Color.Red, LayoutOptions.Center, GridLength.Auto, Keyboard.Plain), "#..." through
    // FromHex, comma numbers through the constructor with that many doubles, one number through ctor(double)
    // or an implicit conversion, "*" / "2*" through ctor(double, unit) with unit Star, strings through an
    // implicit conversion (ImageSource).
    static class XamlValueConverter
    {
        // scope: the element (for type prefixes); elementType: the owner of the value (for NamedSize).
        public static object Convert(string text, Type type, XElement scope, Type elementType)
        {
            if (type == typeof(string) || type == typeof(object))
                return text;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            var trimmed = text.Trim();
            if (target == typeof(Type))
                return XamlTypes.Resolve(trimmed, scope) ?? throw new FormatException($"no type \"{trimmed}\" is known");
            if (target == typeof(double) && !double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out _)
                && Enum.TryParse<NamedSize>(trimmed, out var namedSize))
                return Device.GetNamedSize(namedSize, elementType);
            if (target.IsEnum || typeof(IConvertible).IsAssignableFrom(target) || trimmed.Length == 0)
                return TypeConversion.ConvertTo(trimmed, type);
            if (target.IsAssignableFrom(typeof(List<string>)))
                return trimmed.Split(',').Select(s => s.Trim()).ToList();
            return Construct(trimmed, target) ?? throw new FormatException($"cannot make a {target.Name} of \"{text}\"");
        }

        static object Construct(string text, Type type)
        {
            var member = XamlTypes.StaticMember(type, text, type);
            if (member != null)
                return member;
            if (text.StartsWith("#", StringComparison.Ordinal))
            {
                var fromHex = type.GetMethod("FromHex", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
                if (fromHex != null)
                    return fromHex.Invoke(null, new object[] { text });
            }
            var numbers = text.Split(',').Select(Number).ToArray();
            if (numbers.All(n => n.HasValue))
            {
                var arguments = numbers.Select(n => (object)n.Value).ToArray();
                var constructor = type.GetConstructor(arguments.Select(a => typeof(double)).ToArray());
                if (constructor != null)
                    return constructor.Invoke(arguments);
                if (arguments.Length == 1 && TypeConversion.FindImplicit(type, typeof(double), type) is MethodInfo fromDouble)
                    return fromDouble.Invoke(null, arguments);
            }
            if (text.EndsWith("*", StringComparison.Ordinal))
            {
                var factor = text.Length == 1 ? 1 : Number(text.Substring(0, text.Length - 1));
                var constructor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 2
                    && c.GetParameters()[0].ParameterType == typeof(double) && c.GetParameters()[1].ParameterType.IsEnum
                    && Enum.IsDefined(c.GetParameters()[1].ParameterType, "Star"));
                if (factor.HasValue && constructor != null)
                    return constructor.Invoke(new[] { factor.Value, Enum.Parse(constructor.GetParameters()[1].ParameterType, "Star") });
            }
            return TypeConversion.FindImplicit(type, typeof(string), type)?.Invoke(null, new object[] { text });
        }

        static double? Number(string text)
        {
            return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;
        }

        // A value that is not text (a resource, an element, an OnPlatform) for a member of the given type.
        public static object ConvertObject(object value, Type type)
        {
            if (value is IOnPlatform onPlatform && !type.IsInstanceOfType(value))
                value = onPlatform.Value;
            return TypeConversion.ConvertTo(value, type);
        }
    }
}
