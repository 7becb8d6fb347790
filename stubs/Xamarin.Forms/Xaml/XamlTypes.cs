// Stand-in for Xamarin.Forms (not the real product): how the XAML loader finds types and members; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    // Types are found by CLR namespace and name in the loaded assemblies; the XAML's assembly= is not relied on.
    static class XamlTypes
    {
        static readonly Dictionary<string, Type> s_found = new Dictionary<string, Type>();

        // The XAML's own namespace names the System types: x:String, x:Int32, x:Double, x:Boolean, x:Object...
        public static string ClrNamespace(XNamespace ns)
        {
            var name = ns.NamespaceName;
            if (name == XamlLoader.FormsNamespace)
                return "Xamarin.Forms";
            if (name == XamlLoader.XamlNamespace)
                return "System";
            if (name.StartsWith("clr-namespace:", StringComparison.Ordinal))
                return name.Substring("clr-namespace:".Length).Split(';')[0].Trim();
            return null;
        }

        public static Type Find(XNamespace ns, string name, Type[] typeArguments = null)
        {
            var clrNamespace = ClrNamespace(ns);
            if (clrNamespace == null)
                return null;
            var fullName = clrNamespace + "." + name + (typeArguments?.Length > 0 ? "`" + typeArguments.Length : "");
            Type type;
            lock (s_found)
                s_found.TryGetValue(fullName, out type);
            if (type == null)
            {
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
                if (type == null)
                    return null;
                lock (s_found)
                    s_found[fullName] = type;
            }
            return typeArguments?.Length > 0 ? type.MakeGenericType(typeArguments) : type;
        }

        // "prefix:Name" or "Name" (the default namespace) as seen from an element.
        public static Type Resolve(string qualifiedName, XElement scope)
        {
            var parts = qualifiedName.Trim().Split(':');
            var ns = parts.Length == 2 ? scope.GetNamespaceOfPrefix(parts[0]) : scope.GetDefaultNamespace();
            return ns == null ? null : Find(ns, parts[parts.Length - 1]);
        }

        // Loads what an assembly of pages references, so that the types its XAML names can be found.
        public static void LoadReferences(Assembly assembly)
        {
            foreach (var reference in assembly.GetReferencedAssemblies())
            {
                try
                {
                    Assembly.Load(reference);
                }
                catch (Exception e) when (e is System.IO.IOException || e is BadImageFormatException)
                {
                }
            }
        }

        // The public static field NameProperty of the type or of a base type.
        public static BindableProperty FindBindable(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null && field.FieldType == typeof(BindableProperty))
                    return (BindableProperty)field.GetValue(null);
            }
            return null;
        }

        public static object StaticMember(Type type, string name, Type wanted)
        {
            var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (field != null && wanted.IsAssignableFrom(field.FieldType))
                return field.GetValue(null);
            var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (property != null && wanted.IsAssignableFrom(property.PropertyType))
                return property.GetValue(null);
            return null;
        }

        // The name of the property that takes an element's child elements ([ContentProperty]).
        public static string ContentPropertyName(Type type)
        {
            return type.GetCustomAttributes(typeof(ContentPropertyAttribute), true).Cast<ContentPropertyAttribute>().FirstOrDefault()?.Name;
        }
    }
}
