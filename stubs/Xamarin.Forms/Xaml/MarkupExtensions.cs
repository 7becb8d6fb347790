// Stand-in for Xamarin.Forms (not the real product): the XAML markup extensions; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    // One "{Name positional, Key=Value}" of an attribute; values may hold nested extensions or 'quotes'.
    sealed class MarkupExtension
    {
        MarkupExtension(string name)
        {
            Name = name;
        }

        // Without its prefix: Binding, TemplateBinding, StaticResource, Static, Type, Reference.
        public string Name { get; }
        public List<string> Positional { get; } = new List<string>();
        public Dictionary<string, string> Named { get; } = new Dictionary<string, string>();

        public string Argument(string key)
        {
            return Named.TryGetValue(key, out var value) ? value : Positional.FirstOrDefault();
        }

        public static MarkupExtension Parse(string text)
        {
            text = text.Trim();
            if (!text.EndsWith("}", StringComparison.Ordinal))
                throw new FormatException($"the markup extension \"{text}\" has no closing brace");
            var inner = text.Substring(1, text.Length - 2).Trim();
            var nameEnd = inner.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
            var fullName = nameEnd < 0 ? inner : inner.Substring(0, nameEnd);
            var extension = new MarkupExtension(fullName.Substring(fullName.IndexOf(':') + 1));
            if (nameEnd >= 0)
                foreach (var piece in Split(inner.Substring(nameEnd)))
                {
                    var equals = TopLevelEquals(piece);
                    if (equals < 0)
                        extension.Positional.Add(Unquote(piece));
                    else
                        extension.Named[piece.Substring(0, equals).Trim()] = Unquote(piece.Substring(equals + 1));
                }
            return extension;
        }

        // The arguments, split at the commas that are outside braces and quotes.
        static IEnumerable<string> Split(string text)
        {
            var depth = 0;
            var quoted = false;
            var current = new StringBuilder();
            foreach (var c in text)
            {
                if (c == '\'')
                    quoted = !quoted;
                else if (!quoted && c == '{')
                    depth++;
                else if (!quoted && c == '}')
                    depth--;
                if (c == ',' && depth == 0 && !quoted)
                {
                    yield return current.ToString();
                    current.Clear();
                }
                else
                    current.Append(c);
            }
            if (current.ToString().Trim().Length > 0)
                yield return current.ToString();
        }

        static int TopLevelEquals(string piece)
        {
            var equals = piece.IndexOf('=');
            var nested = piece.IndexOfAny(new[] { '{', '\'' });
            return nested >= 0 && nested < equals ? -1 : equals;
        }

        // A quoted value is literal text: one that starts with a brace ('{0:MM/dd/yyyy}') keeps the "{}" escape.
        static string Unquote(string value)
        {
            value = value.Trim();
            if (value.Length < 2 || value[0] != '\'' || value[value.Length - 1] != '\'')
                return value;
            var text = value.Substring(1, value.Length - 2);
            return text.StartsWith("{", StringComparison.Ordinal) ? "{}" + text : text;
        }
    }

    partial class XamlLoader
    {
        // An attribute's value: its text, or what its markup extension gives ("{}" escapes a literal brace).
        object Evaluate(string text, XElement scope)
        {
            if (text.StartsWith("{}", StringComparison.Ordinal))
                return text.Substring(2);
            if (!text.StartsWith("{", StringComparison.Ordinal))
                return text;
            var extension = MarkupExtension.Parse(text);
            switch (extension.Name)
            {
                case "Binding":
                    // Converter, ConverterParameter and the other Binding settings throw here,
                    // though Xamarin.Forms XAML accepts them in {Binding}.
                    Expect(extension, "Path", "Mode", "StringFormat", "Source");
                    return new Binding(extension.Argument("Path"), Mode(extension), NamedText(extension, "StringFormat", scope),
                        extension.Named.TryGetValue("Source", out var source) ? Evaluate(source, scope) : null);
                case "TemplateBinding":
                    Expect(extension, "Path", "Mode");
                    return new TemplateBinding(extension.Argument("Path"), Mode(extension));
                case "StaticResource":
                    Expect(extension, "Key");
                    return FindResource(extension.Argument("Key"));
                case "Reference":
                    Expect(extension, "Name");
                    return new XamlReference(extension.Argument("Name"));
                case "Type":
                    Expect(extension, "TypeName");
                    var typeName = extension.Argument("TypeName");
                    return XamlTypes.Resolve(typeName, scope) ?? throw new FormatException($"no type \"{typeName}\" is known");
                case "Static":
                    Expect(extension, "Member");
                    return StaticValue(extension.Argument("Member"), scope);
                default:
                    // Any other extension, such as {DynamicResource} or {x:Null}, throws here,
                    // where Xamarin.Forms XAML supports them.
                    throw new FormatException($"the markup extension {{{extension.Name}}} is not supported");
            }
        }

        static void Expect(MarkupExtension extension, params string[] names)
        {
            var unknown = extension.Named.Keys.FirstOrDefault(k => !names.Contains(k));
            if (unknown != null || extension.Positional.Count > 1)
                throw new FormatException($"{{{extension.Name}}} does not take {unknown ?? "a second positional argument"}");
        }

        static BindingMode Mode(MarkupExtension extension)
        {
            return extension.Named.TryGetValue("Mode", out var mode) ? (BindingMode)Enum.Parse(typeof(BindingMode), mode) : BindingMode.Default;
        }

        string NamedText(MarkupExtension extension, string key, XElement scope)
        {
            return extension.Named.TryGetValue(key, out var value) ? (string)Evaluate(value, scope) : null;
        }

        // {x:Static prefix:Type.Member}: a public static field, constant or property.
        static object StaticValue(string member, XElement scope)
        {
            var dot = member.LastIndexOf('.');
            var type = dot < 0 ? null : XamlTypes.Resolve(member.Substring(0, dot), scope);
            if (type == null)
                throw new FormatException($"no type is known for {{x:Static {member}}}");
            var name = member.Substring(dot + 1);
            var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (field != null)
                return field.GetValue(null);
            var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (property != null)
                return property.GetValue(null);
            throw new FormatException($"{type.FullName} has no public static member {name}");
        }
    }

    // {x:Reference name}: resolved once the whole tree is built.
    sealed class XamlReference
    {
        public XamlReference(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
