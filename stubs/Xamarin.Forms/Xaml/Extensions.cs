// Stand-in for Xamarin.Forms (not the real product): the run-time XAML loader's entry; see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        // XAML text of each assembly's embedded .xaml resources, by their x:Class.
        static readonly Dictionary<Assembly, Dictionary<string, KeyValuePair<string, string>>> s_xamlByClass =
            new Dictionary<Assembly, Dictionary<string, KeyValuePair<string, string>>>();

        // Builds the XAML whose x:Class is callingType into view (the generated InitializeComponent calls it).
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            // The XAML is found by reading each embedded .xaml resource's x:Class, whereas
            // Xamarin.Forms finds it through the assembly's XamlResourceId attributes.
            if (!XamlOf(callingType.Assembly).TryGetValue(callingType.FullName, out var resource))
                throw new XamlParseException($"No embedded .xaml of {callingType.Assembly.GetName().Name} has x:Class=\"{callingType.FullName}\".");
            XamlLoader.Load(view, resource.Value, resource.Key);
            return view;
        }

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            XamlLoader.Load(view, xaml, "XAML");
            return view;
        }

        static Dictionary<string, KeyValuePair<string, string>> XamlOf(Assembly assembly)
        {
            lock (s_xamlByClass)
            {
                if (s_xamlByClass.TryGetValue(assembly, out var map))
                    return map;
                map = new Dictionary<string, KeyValuePair<string, string>>();
                foreach (var name in assembly.GetManifestResourceNames())
                {
                    if (!name.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                        continue;
                    string text;
                    using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                        text = reader.ReadToEnd();
                    var className = ClassOf(text);
                    if (className != null)
                        map[className] = new KeyValuePair<string, string>(name, text);
                }
                XamlTypes.LoadReferences(assembly);
                s_xamlByClass[assembly] = map;
                return map;
            }
        }

        static string ClassOf(string xaml)
        {
            using (var reader = XmlReader.Create(new StringReader(xaml)))
            {
                reader.MoveToContent();
                return reader.GetAttribute("Class", XamlLoader.XamlNamespace);
            }
        }
    }
}
