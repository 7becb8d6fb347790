// Stand-in for Xamarin.Forms (not the real product): the run-time XAML loader; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    // Builds one XAML document into its root object, or one template body into a fresh object, in two passes
    // as compiled XAML does: every object is created and named first (the root's fields of those names are
    // set then), and only then are the attributes applied. So an event that an attribute raises while the
    // page loads (Toggled of IsToggled="True") finds the page's fields set.
    sealed partial class XamlLoader
    {
        public const string FormsNamespace = "http://xamarin.com/schemas/2014/forms";
        public const string XamlNamespace = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string CompatibilityNamespace = "http://schemas.openxmlformats.org/markup-compatibility/2006";

        // Members that only draw: an attribute naming one that the type lacks is skipped, not an error.
        static readonly HashSet<string> s_drawingOnly = new HashSet<string>
        {
            "BackgroundColor", "TextColor", "BorderColor", "OnColor", "ThumbColor", "BarBackgroundColor", "BarTextColor",
            "FontFamily", "FontSize", "FontAttributes", "CornerRadius", "BorderRadius", "HasShadow"
        };

        // A harness switch (set through reflection): event handlers the root lacks are left unbound.
        static bool IgnoreMissingHandlers { get; set; }

        readonly object _root;
        readonly string _file;
        readonly NameScope _names = new NameScope();
        readonly NameScope _outerNames;
        // The objects whose XAML elements enclose the one being built, outermost first.
        readonly List<object> _ancestors;
        // What waits for the whole tree: {x:Reference} targets.
        readonly List<Action> _deferred = new List<Action>();
        // The objects of the first pass, and the attributes that their constructor took.
        readonly Dictionary<XElement, object> _created = new Dictionary<XElement, object>();
        readonly Dictionary<XElement, HashSet<XName>> _unpopulated = new Dictionary<XElement, HashSet<XName>>();

        XamlLoader(object root, string file, List<object> ancestors, NameScope outerNames)
        {
            _root = root;
            _file = file;
            _ancestors = ancestors;
            _outerNames = outerNames;
        }

        public static void Load(object root, string xaml, string file)
        {
            XDocument document;
            try
            {
                document = XDocument.Parse(xaml, LoadOptions.SetLineInfo);
            }
            catch (XmlException e)
            {
                throw new XamlParseException($"{file}({e.LineNumber},{e.LinePosition}): {e.Message}", e);
            }
            var loader = new XamlLoader(root, file, new List<object>(), null);
            var type = loader.ElementType(document.Root);
            if (!type.IsInstanceOfType(root))
                throw loader.Error(document.Root, $"the root object is a {root.GetType().FullName}, not a {type.FullName}");
            if (root is Element element)
                element.NameScope = loader._names;
            loader.Name(root, document.Root);
            loader.CreateChildren(document.Root);
            loader.Populate(root, document.Root, new HashSet<XName>());
            loader.RunDeferred();
        }

        void RunDeferred()
        {
            foreach (var action in _deferred)
                action();
        }

        Type ElementType(XElement element)
        {
            var arguments = element.Attribute(XName.Get("TypeArguments", XamlNamespace))?.Value.Split(',')
                .Select(a => XamlTypes.Resolve(a, element) ?? throw Error(element, $"x:TypeArguments: no type {a.Trim()} is known"))
                .ToArray();
            return XamlTypes.Find(element.Name.Namespace, element.Name.LocalName, arguments)
                ?? throw Error(element, $"no type {element.Name.LocalName} is known in namespace {XamlTypes.ClrNamespace(element.Name.Namespace) ?? element.Name.NamespaceName}");
        }

        // The element's object, built: created (first pass) if it is not yet, then its attributes applied.
        object Create(XElement element)
        {
            var instance = Instantiate(element);
            if (_unpopulated.TryGetValue(element, out var used))
            {
                _unpopulated.Remove(element);
                Populate(instance, element, used);
            }
            return instance;
        }

        // The first pass: the object of the element and of all its descendants outside templates, named.
        object Instantiate(XElement element)
        {
            if (_created.TryGetValue(element, out var created))
                return created;
            if (element.Name == XName.Get("Array", XamlNamespace))
                return _created[element] = CreateArray(element);
            var type = ElementType(element);
            // x:String, x:Int32, x:Double, x:Boolean..., or a value written as text (<Color>#FF0000</Color>).
            if (!element.HasElements && (element.Name.Namespace == XamlNamespace
                || (element.Value.Trim().Length > 0 && XamlTypes.ContentPropertyName(type) == null)))
                return _created[element] = Guard(element, () => XamlValueConverter.Convert(element.Value, type, element, type));
            var used = new HashSet<XName>();
            var arguments = element.Element(XName.Get("Arguments", XamlNamespace));
            var argumentValues = arguments?.Elements().Where(e => !Ignored(e)).Select(Create).ToArray();
            var instance = Guard(element, () =>
            {
                if (type.IsAbstract)
                    throw new MissingMethodException($"{type.FullName} is abstract");
                if (argumentValues != null)
                    return Construct(type, argumentValues);
                if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null)
                    return Activator.CreateInstance(type);
                return ConstructFromAttributes(type, element, used);
            });
            _created[element] = instance;
            _unpopulated[element] = used;
            Name(instance, element);
            if (!(instance is ElementTemplate))
                CreateChildren(element);
            return instance;
        }

        void CreateChildren(XElement element)
        {
            foreach (var child in element.Elements().Where(e => !IsArguments(e) && !Ignored(e)))
                foreach (var node in IsPropertyElement(child) ? child.Elements().Where(e => !Ignored(e)) : new[] { child })
                    Instantiate(node);
        }

        // x:Name: registered in the name scope; in the document (not a template) it also sets the root's field of
        // that name, as the generated InitializeComponent does once the load is over.
        void Name(object instance, XElement element)
        {
            var name = (string)element.Attribute(XName.Get("Name", XamlNamespace));
            if (name == null)
                return;
            _names.RegisterName(name, instance);
            for (var type = _root.GetType(); _outerNames == null && type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    if (field.FieldType.IsInstanceOfType(instance))
                        field.SetValue(_root, instance);
                    return;
                }
            }
        }

        static object Construct(Type type, object[] arguments)
        {
            var constructor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == arguments.Length
                && c.GetParameters().Zip(arguments, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(fits => fits));
            if (constructor == null)
                throw new MissingMethodException($"{type.FullName} has no constructor that takes ({string.Join(", ", arguments.Select(a => a?.GetType().Name))})");
            return constructor.Invoke(arguments);
        }

        // A type without a default constructor (Style): the constructor whose parameters the attributes name.
        object ConstructFromAttributes(Type type, XElement element, HashSet<XName> used)
        {
            foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = constructor.GetParameters();
                // Matches constructor parameters to attributes by parameter name, ignoring case,
                // where Xamarin.Forms maps them through the [Parameter] attribute on each
                // parameter.
                var attributes = parameters.Select(p => element.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None
                    && string.Equals(a.Name.LocalName, p.Name, StringComparison.OrdinalIgnoreCase))).ToArray();
                if (attributes.Any(a => a == null))
                    continue;
                var values = parameters.Select((p, i) => Value(Evaluate(attributes[i].Value, element), p.ParameterType, element, type)).ToArray();
                used.UnionWith(attributes.Select(a => a.Name));
                return constructor.Invoke(values);
            }
            throw new MissingMethodException($"{type.FullName} has no constructor that this element's attributes can call");
        }

        // <x:Array Type="{x:Type T}"> with its items.
        object CreateArray(XElement element)
        {
            var typeAttribute = element.Attribute("Type") ?? throw Error(element, "x:Array needs a Type");
            var itemType = Guard(typeAttribute, () => Evaluate(typeAttribute.Value, element) as Type ?? XamlTypes.Resolve(typeAttribute.Value, element))
                ?? throw Error(typeAttribute, $"no type {typeAttribute.Value} is known");
            var items = element.Elements().Where(e => !Ignored(e)).Select(Create).ToArray();
            var array = Array.CreateInstance(itemType, items.Length);
            for (var i = 0; i < items.Length; i++)
                array.SetValue(XamlValueConverter.ConvertObject(items[i], itemType), i);
            return array;
        }

        void Populate(object instance, XElement element, HashSet<XName> used)
        {
            _ancestors.Add(instance);
            try
            {
                foreach (var attribute in element.Attributes())
                    if (!used.Contains(attribute.Name))
                        ApplyAttribute(instance, element, attribute);
                if (instance is ElementTemplate template)
                {
                    DeferTemplate(template, element);
                    return;
                }
                var children = element.Elements().Where(e => !IsArguments(e) && !Ignored(e)).ToList();
                var contentCount = children.Count(e => !IsPropertyElement(e));
                var content = contentCount > 0 && !(instance is ResourceDictionary) ? ContentMember(instance, element) : null;
                foreach (var child in children)
                {
                    if (IsPropertyElement(child))
                        ApplyPropertyElement(instance, element, child);
                    else if (instance is ResourceDictionary dictionary)
                        AddToDictionary(dictionary, child);
                    else
                        AddChild(instance, content, contentCount, child);
                }
                if (children.Count == 0 && element.Value.Trim().Length > 0)
                {
                    var member = ContentMember(instance, element);
                    Guard(element, () => Assign(instance, member, element.Value, element, element));
                }
                if (instance is IOnPlatform onPlatform)
                    foreach (var on in onPlatform.Platforms.Where(o => o.Value is string))
                        on.Value = Guard(element, () => XamlValueConverter.Convert((string)on.Value, onPlatform.ValueType, element, instance.GetType()));
            }
            finally
            {
                _ancestors.RemoveAt(_ancestors.Count - 1);
            }
        }

        void ApplyAttribute(object instance, XElement element, XAttribute attribute)
        {
            if (attribute.IsNamespaceDeclaration || Ignorable(attribute.Name.Namespace, element))
                return;
            if (attribute.Name.Namespace == XamlNamespace)
            {
                switch (attribute.Name.LocalName)
                {
                    case "Name":
                    case "Key":
                    case "Class":
                    case "TypeArguments":
                        return;
                    default:
                        // Other directives, such as x:FieldModifier or x:FactoryMethod, throw
                        // here, though Xamarin.Forms XAML accepts them.
                        throw Error(attribute, "this directive is not supported");
                }
            }
            Guard(attribute, () =>
            {
                var ns = attribute.Name.Namespace == XNamespace.None ? element.GetDefaultNamespace() : attribute.Name.Namespace;
                var member = FindMember(instance, element, ns, attribute.Name.LocalName, attribute);
                if (member != null)
                    Assign(instance, member, Evaluate(attribute.Value, element), element, attribute);
            });
        }

        void ApplyPropertyElement(object instance, XElement element, XElement propertyElement)
        {
            var member = Guard(propertyElement, () => FindMember(instance, element, propertyElement.Name.Namespace, propertyElement.Name.LocalName, propertyElement));
            if (member == null)
                return;
            var children = propertyElement.Elements().Where(e => !Ignored(e)).ToList();
            if (children.Count == 0 && propertyElement.Value.Trim().Length > 0)
                Guard(propertyElement, () => Assign(instance, member, propertyElement.Value, element, propertyElement));
            foreach (var child in children)
                AddChild(instance, member, children.Count, child);
        }

        // A child element of a property: a single value that fits is set, else it is added to the property's collection.
        void AddChild(object instance, Member member, int count, XElement child)
        {
            var current = Guard(child, () => member.Read(instance));
            if (current is ResourceDictionary resources)
            {
                AddToDictionary(resources, child);
                return;
            }
            var value = Create(child);
            Guard(child, () =>
            {
                if (count == 1 && member.CanWrite && Fits(value, member.Type))
                    Assign(instance, member, value, child.Parent, child);
                else if (current == null || !TryAdd(current, value))
                    throw new InvalidOperationException($"{instance.GetType().FullName}.{member.Name} ({member.Type.Name}) cannot take "
                        + (count > 1 ? $"{count} elements" : $"a {value?.GetType().Name}"));
            });
        }

        static bool Fits(object value, Type type)
        {
            return value == null || type.IsInstanceOfType(value) || (value is IOnPlatform onPlatform && type.IsAssignableFrom(onPlatform.ValueType))
                || (type.IsValueType && value is IConvertible);
        }

        static bool TryAdd(object collection, object item)
        {
            var add = collection.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Concat(collection.GetType().GetInterfaces().SelectMany(i => i.GetMethods()))
                .FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(item));
            add?.Invoke(collection, new[] { item });
            return add != null;
        }

        // A keyed entry, an implicit Style, or a whole ResourceDictionary merged in; OnPlatform values are stored resolved.
        void AddToDictionary(ResourceDictionary dictionary, XElement child)
        {
            var key = (string)child.Attribute(XName.Get("Key", XamlNamespace));
            var value = Create(child);
            if (value is IOnPlatform onPlatform)
                value = onPlatform.Value;
            if (key != null)
                dictionary[key] = value;
            else if (value is ResourceDictionary entries)
                foreach (var entry in entries)
                    dictionary[entry.Key] = entry.Value;
            else if (value is Style style)
                dictionary.Add(style);
            else
                throw Error(child, "a resource needs an x:Key");
        }

        // The template builds a fresh copy of its element on each call; events still go to the root's methods.
        void DeferTemplate(ElementTemplate template, XElement element)
        {
            var body = element.Elements().Where(e => !Ignored(e)).ToList();
            if (body.Count > 1)
                throw Error(body[1], "a template holds one element");
            if (body.Count == 0)
                return;
            var ancestors = _ancestors.ToList();
            template.LoadTemplate = () =>
            {
                var loader = new XamlLoader(_root, _file, ancestors.ToList(), _names);
                var content = loader.Create(body[0]);
                if (content is Element scoped)
                    scoped.NameScope = loader._names;
                loader.RunDeferred();
                return content;
            };
        }

        Member ContentMember(object instance, XElement element)
        {
            var name = XamlTypes.ContentPropertyName(instance.GetType())
                ?? throw Error(element, $"{instance.GetType().FullName} has no [ContentProperty], so its child elements go nowhere");
            return Guard(element, () => FindMember(instance, element, element.Name.Namespace, name, element))
                ?? throw Error(element, $"{instance.GetType().FullName} has no content property {name}");
        }

        // "Name" or "Owner.Name" (Owner in ns): the instance's own member, or an attached property of Owner.
        // Null for a member that only draws and that the type lacks.
        Member FindMember(object instance, XElement element, XNamespace ns, string qualifiedName, XObject at)
        {
            var type = instance.GetType();
            var dot = qualifiedName.IndexOf('.');
            var name = qualifiedName.Substring(dot + 1);
            if (dot >= 0)
            {
                var ownerName = qualifiedName.Substring(0, dot);
                var owner = ns == element.Name.Namespace && ownerName == element.Name.LocalName ? type
                    : XamlTypes.Find(ns, ownerName) ?? throw new TypeLoadException($"no type {ownerName} is known in namespace {XamlTypes.ClrNamespace(ns) ?? ns.NamespaceName}");
                if (!owner.IsInstanceOfType(instance))
                {
                    var attached = XamlTypes.FindBindable(owner, name);
                    if (attached == null && !s_drawingOnly.Contains(name))
                        throw new MissingMemberException($"{owner.FullName} has no attached property {name}Property");
                    return attached == null ? null : new Member(qualifiedName, null, attached, null);
                }
            }
            var member = new Member(name, BindingExpression.FindProperty(type, name), XamlTypes.FindBindable(type, name), type.GetEvent(name));
            if (member.Property == null && member.Bindable == null && member.Event == null)
            {
                // Xamarin.Forms XAML fails on any unknown member; this stub returns null for the
                // drawing-only names, so the attribute or property element is skipped.
                if (s_drawingOnly.Contains(name))
                    return null;
                throw new MissingMemberException($"{type.FullName} has no property or event {name}");
            }
            return member;
        }

        void Assign(object instance, Member member, object value, XElement element, XObject at)
        {
            if (member.Event != null)
            {
                BindEvent(instance, member.Event, value as string ?? throw new FormatException("an event takes the name of a method"));
                return;
            }
            if (value is XamlReference reference)
            {
                _deferred.Add(() => Guard(at, () => Assign(instance, member, Lookup(reference), element, at)));
                return;
            }
            if (value is BindingBase binding)
            {
                if (member.Bindable == null || !(instance is BindableObject bindable))
                    throw new MissingMemberException($"{instance.GetType().FullName}.{member.Name} is bound, but it has no BindableProperty {member.Name}Property");
                if (binding is Binding withSource && withSource.Source is XamlReference source)
                    _deferred.Add(() =>
                    {
                        withSource.Source = Guard(at, () => Lookup(source));
                        bindable.SetBinding(member.Bindable, binding);
                    });
                else
                    bindable.SetBinding(member.Bindable, binding);
                return;
            }
            var type = member.Type;
            if (instance is Setter setter && member.Name == nameof(Setter.Value) && setter.Property != null)
                type = setter.Property.ReturnType;
            value = type == typeof(BindableProperty) && value is string propertyName ? StyleTargetProperty(propertyName)
                : Value(value, type, element, instance.GetType());
            if (member.Bindable != null && instance is BindableObject target)
                target.SetValue(member.Bindable, value);
            else if (member.Property?.SetMethod?.IsPublic == true)
                member.Property.SetValue(instance, value);
            else
                throw new MemberAccessException($"{instance.GetType().FullName}.{member.Name} cannot be set");
        }

        static object Value(object value, Type type, XElement element, Type ownerType)
        {
            return value is string text ? XamlValueConverter.Convert(text, type, element, ownerType) : XamlValueConverter.ConvertObject(value, type);
        }

        // Setter.Property names a BindableProperty of the enclosing Style's TargetType; none: the setter stays empty.
        BindableProperty StyleTargetProperty(string name)
        {
            var style = _ancestors.OfType<Style>().LastOrDefault();
            return style == null ? null : XamlTypes.FindBindable(style.TargetType, name);
        }

        void BindEvent(object instance, EventInfo e, string handlerName)
        {
            for (var type = _root.GetType(); type != null; type = type.BaseType)
                foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var handler = method.Name == handlerName ? Delegate.CreateDelegate(e.EventHandlerType, _root, method, false) : null;
                    if (handler != null)
                    {
                        e.AddEventHandler(instance, handler);
                        return;
                    }
                }
            // With IgnoreMissingHandlers set, a handler the root lacks is skipped; Xamarin.Forms
            // XAML has no such switch and fails when no fitting method is found.
            if (!IgnoreMissingHandlers)
                throw new MissingMethodException($"{_root.GetType().FullName} has no method {handlerName} that fits {e.EventHandlerType.Name}");
        }

        object Lookup(XamlReference reference)
        {
            return _names.FindByName(reference.Name) ?? _outerNames?.FindByName(reference.Name)
                ?? throw new KeyNotFoundException($"x:Reference {reference.Name}: no element has that x:Name");
        }

        // {StaticResource}: the enclosing elements' resources, innermost first (the root's last), then the application's.
        object FindResource(string key)
        {
            for (var i = _ancestors.Count - 1; i >= 0; i--)
            {
                var resources = _ancestors[i] as ResourceDictionary ?? (_ancestors[i] as VisualElement)?.Resources ?? (_ancestors[i] as Application)?.Resources;
                if (resources != null && resources.TryGetValue(key, out var value))
                    return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                return applicationValue;
            throw new KeyNotFoundException($"no resource has the key \"{key}\"");
        }

        static bool IsArguments(XElement element) => element.Name == XName.Get("Arguments", XamlNamespace);

        static bool IsPropertyElement(XElement element) => element.Name.LocalName.Contains('.');

        static bool Ignored(XElement element) => Ignorable(element.Name.Namespace, element);

        // mc: itself and the namespaces that mc:Ignorable lists (d:).
        static bool Ignorable(XNamespace ns, XElement scope)
        {
            if (ns == CompatibilityNamespace)
                return true;
            var prefix = ns == XNamespace.None ? null : scope.GetPrefixOfNamespace(ns);
            return prefix != null && scope.AncestorsAndSelf()
                .Select(e => (string)e.Attribute(XName.Get("Ignorable", CompatibilityNamespace)))
                .Any(list => list != null && list.Split(' ').Contains(prefix));
        }

        T Guard<T>(XObject at, Func<T> build)
        {
            try
            {
                return build();
            }
            catch (Exception e) when (!(e is XamlParseException))
            {
                var cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                if (cause is XamlParseException)
                    throw cause;
                throw Error(at, cause.Message, cause);
            }
        }

        void Guard(XObject at, Action action)
        {
            Guard<object>(at, () =>
            {
                action();
                return null;
            });
        }

        XamlParseException Error(XObject at, string message, Exception inner = null)
        {
            var line = (IXmlLineInfo)at;
            var element = at as XElement ?? at.Parent;
            var where = "<" + Prefixed(element.Name, element) + ">" + (at is XAttribute attribute ? " " + Prefixed(attribute.Name, element) : "");
            return new XamlParseException($"{_file}({line.LineNumber},{line.LinePosition}): {where}: {message}", inner);
        }

        static string Prefixed(XName name, XElement scope)
        {
            var prefix = name.Namespace == XNamespace.None ? null : scope.GetPrefixOfNamespace(name.Namespace);
            return prefix == null ? name.LocalName : prefix + ":" + name.LocalName;
        }

        // One thing a XAML name can set: a CLR property, a BindableProperty (perhaps attached) or an event.
        sealed class Member
        {
            public Member(string name, PropertyInfo property, BindableProperty bindable, EventInfo e)
            {
                Name = name;
                Property = property;
                Bindable = bindable;
                Event = e;
            }

            public string Name { get; }
            public PropertyInfo Property { get; }
            public BindableProperty Bindable { get; }
            public EventInfo Event { get; }
            public Type Type => Property?.PropertyType ?? Bindable?.ReturnType ?? typeof(object);
            public bool CanWrite => Bindable != null || Property?.SetMethod?.IsPublic == true;

            public object Read(object instance)
            {
                if (Property?.GetMethod?.IsPublic == true)
                    return Property.GetValue(instance);
                return Bindable != null && instance is BindableObject bindable ? bindable.GetValue(Bindable) : null;
            }
        }
    }
}
