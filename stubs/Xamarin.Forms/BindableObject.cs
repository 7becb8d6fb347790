// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty =
            BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject));

        readonly Dictionary<BindableProperty, object> _values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, BindingExpression> _bindings = new Dictionary<BindableProperty, BindingExpression>();
        object _inheritedContext;
        bool _contextIsOwn;

        /// <summary>
        /// This stub has no PropertyChanging event and raises nothing before a value changes,
        /// unlike Xamarin.Forms BindableObject, which raises PropertyChanging first.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public event System.EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => _contextIsOwn ? _values[BindingContextProperty] : _inheritedContext;
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            if (property == BindingContextProperty)
                return BindingContext;
            return _values.TryGetValue(property, out var value) ? value : property.DefaultValue;
        }

        // A value set from code: it replaces a one-way binding of the property, as in Xamarin.Forms.
        public void SetValue(BindableProperty property, object value)
        {
            if (_bindings.TryGetValue(property, out var expression) && expression.Mode != BindingMode.TwoWay)
                RemoveBinding(property);
            SetValueCore(property, value, false);
        }

        public void ClearValue(BindableProperty property)
        {
            RemoveBinding(property);
            if (property == BindingContextProperty)
            {
                var old = BindingContext;
                _contextIsOwn = false;
                _values.Remove(property);
                ContextChanged(old);
                return;
            }
            var before = GetValue(property);
            _values.Remove(property);
            Changed(property, before, property.DefaultValue, false);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            RemoveBinding(targetProperty);
            var expression = new BindingExpression(this, targetProperty, binding);
            _bindings[targetProperty] = expression;
            expression.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (_bindings.TryGetValue(property, out var expression))
            {
                expression.Detach();
                _bindings.Remove(property);
            }
        }

        internal void SetValueCore(BindableProperty property, object value, bool fromBinding)
        {
            value = TypeConversion.ConvertTo(value, property.ReturnType);
            if (property == BindingContextProperty)
            {
                var oldContext = BindingContext;
                _contextIsOwn = true;
                _values[property] = value;
                if (!ReferenceEquals(oldContext, value))
                    ContextChanged(oldContext);
                return;
            }
            var old = GetValue(property);
            _values[property] = value;
            if (!Equals(old, value))
                Changed(property, old, value, fromBinding);
        }

        void Changed(BindableProperty property, object old, object value, bool fromBinding)
        {
            // The source of a two-way binding learns the new value before anyone hears of the change.
            if (!fromBinding && _bindings.TryGetValue(property, out var expression))
                expression.UpdateSource(value);
            property.PropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        // The context handed down by the parent; it counts while the object has none of its own.
        internal void SetInheritedBindingContext(object context)
        {
            var old = BindingContext;
            _inheritedContext = context;
            if (_bindings.TryGetValue(BindingContextProperty, out var own))
                own.Apply();
            else if (!_contextIsOwn && !ReferenceEquals(old, context))
                ContextChanged(old);
        }

        internal object InheritedBindingContext => _inheritedContext;

        void ContextChanged(object oldContext)
        {
            // A binding of BindingContext itself reads the parent's context, which has not changed here.
            foreach (var pair in _bindings.ToList())
                if (pair.Value.UsesBindingContext && pair.Key != BindingContextProperty)
                    pair.Value.Apply();
            OnBindingContextChanged();
            OnPropertyChanged(nameof(BindingContext));
        }

        internal void ReapplyBindings()
        {
            foreach (var expression in _bindings.Values.ToList())
                expression.Apply();
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, System.EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path,
            BindingMode mode = BindingMode.Default)
        {
            self.SetBinding(targetProperty, new Binding(path, mode));
        }
    }
}
