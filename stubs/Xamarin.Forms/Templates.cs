// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;

namespace Xamarin.Forms.Internals
{
    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }
}

namespace Xamarin.Forms
{
    public class ElementTemplate : Internals.IDataTemplate
    {
        public Func<object> LoadTemplate { get; set; }

        /// <summary>
        /// Gives null when LoadTemplate is null in this stub, unlike Xamarin.Forms, which throws
        /// InvalidOperationException.
        /// </summary>
        public object CreateContent() => LoadTemplate?.Invoke();
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate()
        {
        }

        public DataTemplate(Func<object> loadTemplate)
        {
            LoadTemplate = loadTemplate;
        }

        public DataTemplate(Type type)
        {
            LoadTemplate = () => Activator.CreateInstance(type);
        }
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate()
        {
        }

        public ControlTemplate(Func<object> loadTemplate)
        {
            LoadTemplate = loadTemplate;
        }

        // The template's content for one control: its TemplateBindings read that control.
        public View CreateContentFor(Element templatedParent)
        {
            var content = (View)CreateContent();
            if (content != null)
                content.TemplatedParent = templatedParent;
            return content;
        }
    }
}
