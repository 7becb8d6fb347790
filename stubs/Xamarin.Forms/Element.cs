// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class Element : BindableObject
    {
        readonly List<Element> _logicalChildren = new List<Element>();
        Element _parent;

        public Element Parent
        {
            get => _parent;
            set
            {
                if (ReferenceEquals(_parent, value))
                    return;
                // Unlike Xamarin.Forms, setting Parent raises no PropertyChanged in this stub.
                _parent = value;
                OnParentSet();
            }
        }

        public string StyleId { get; set; }

        // The children whose parent this element is: they inherit its BindingContext.
        public IReadOnlyList<Element> LogicalChildren => _logicalChildren;

        // Set by the XAML loader on the root of each XAML file.
        internal NameScope NameScope { get; set; }

        // The control whose ControlTemplate made this element.
        internal Element TemplatedParent { get; set; }

        public object FindByName(string name)
        {
            for (var element = this; element != null; element = element.Parent)
                if (element.NameScope != null)
                    return element.NameScope.FindByName(name);
            return null;
        }

        // protected internal: Telerik's RadPopup.Popup makes a popup the logical child of the element it is attached to.
        protected internal void AddLogicalChild(Element child)
        {
            if (child == null || _logicalChildren.Contains(child))
                return;
            _logicalChildren.Add(child);
            child.Parent = this;
            OnChildAdded(child);
        }

        protected internal void RemoveLogicalChild(Element child)
        {
            if (child == null || !_logicalChildren.Remove(child))
                return;
            if (ReferenceEquals(child.Parent, this))
                child.Parent = null;
            OnChildRemoved(child);
        }

        /// <summary>
        /// Empty in this stub, unlike Xamarin.Forms, where OnChildAdded raises the ChildAdded and
        /// DescendantAdded events; this stub has neither event.
        /// </summary>
        protected virtual void OnChildAdded(Element child)
        {
        }

        protected virtual void OnChildRemoved(Element child)
        {
        }

        protected virtual void OnParentSet()
        {
            SetInheritedBindingContext(_parent?.BindingContext);
            ReapplyTemplatedBindings();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in _logicalChildren.ToList())
                child.SetInheritedBindingContext(BindingContext);
        }

        internal Element FindTemplatedParent()
        {
            for (var element = this; element != null; element = element.Parent)
                if (element.TemplatedParent != null)
                    return element.TemplatedParent;
            return null;
        }

        void ReapplyTemplatedBindings()
        {
            if (FindTemplatedParent() == null)
                return;
            ReapplyBindings();
            foreach (var child in _logicalChildren.ToList())
                child.ReapplyTemplatedBindings();
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            return (T)element.FindByName(name);
        }
    }
}
