// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Xamarin.Forms.Internals
{
    // One applied binding: follows the dotted path from its source, listening at each step.
    sealed class BindingExpression
    {
        readonly BindableObject _target;
        readonly BindableProperty _property;
        readonly BindingBase _binding;
        readonly string[] _path;
        readonly List<INotifyPropertyChanged> _listened = new List<INotifyPropertyChanged>();
        object _leafOwner;

        public BindingExpression(BindableObject target, BindableProperty property, BindingBase binding)
        {
            _target = target;
            _property = property;
            _binding = binding;
            var path = (binding as Binding)?.Path ?? (binding as TemplateBinding)?.Path;
            // Xamarin.Forms also reads indexer steps such as Items[0]. This stub splits on dots
            // only, and FindProperty skips indexers, so such a step finds no member.
            _path = string.IsNullOrWhiteSpace(path) || path.Trim() == "." ? new string[0] : path.Trim().Split('.');
            Mode = binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;
        }

        public BindingMode Mode { get; }

        public bool UsesBindingContext => !(_binding is TemplateBinding) && (_binding as Binding)?.Source == null;

        object Source
        {
            get
            {
                if (_binding is TemplateBinding || (_binding as Binding)?.Source is RelativeBindingSource)
                    return (_target as Element)?.FindTemplatedParent();
                if ((_binding as Binding)?.Source != null)
                    return ((Binding)_binding).Source;
                // A binding of BindingContext itself reads the context the parent hands down.
                return _property == BindableObject.BindingContextProperty ? _target.InheritedBindingContext : _target.BindingContext;
            }
        }

        public void Apply()
        {
            Detach();
            var current = Source;
            _leafOwner = null;
            var found = current != null;
            for (var i = 0; i < _path.Length && current != null; i++)
            {
                Listen(current);
                if (i == _path.Length - 1)
                    _leafOwner = current;
                var member = FindProperty(current.GetType(), _path[i]);
                if (member == null)
                {
                    found = false;
                    break;
                }
                current = member.GetValue(current);
            }
            if (!found && _path.Length > 0 && Source != null)
                return;
            if (Mode == BindingMode.OneWayToSource)
                return;
            var value = current;
            // Xamarin.Forms also applies the binding's Converter, FallbackValue and
            // TargetNullValue; this stub applies only StringFormat and passes every other value
            // through as read.
            if (value != null && _binding.StringFormat != null)
                value = string.Format(_binding.StringFormat, value);
            try
            {
                _target.SetValueCore(_property, value, true);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException)
            {
            }
        }

        public void UpdateSource(object value)
        {
            if (Mode != BindingMode.TwoWay && Mode != BindingMode.OneWayToSource)
                return;
            if (_leafOwner == null || _path.Length == 0)
                return;
            var member = FindProperty(_leafOwner.GetType(), _path[_path.Length - 1]);
            if (member == null || !member.CanWrite)
                return;
            member.SetValue(_leafOwner, TypeConversion.ConvertTo(value, member.PropertyType));
        }

        public void Detach()
        {
            foreach (var notifier in _listened)
                notifier.PropertyChanged -= OnSourceChanged;
            _listened.Clear();
        }

        void Listen(object step)
        {
            if (step is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += OnSourceChanged;
                _listened.Add(notifier);
            }
        }

        void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || Array.IndexOf(_path, e.PropertyName) >= 0)
                Apply();
        }

        // A public instance property of the type or its base types (the most derived one), not an indexer.
        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                    return property;
            }
            return null;
        }
    }
}
