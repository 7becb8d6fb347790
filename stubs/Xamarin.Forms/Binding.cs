// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
namespace Xamarin.Forms
{
    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
    }

    /// <summary>
    /// Unlike Xamarin.Forms Binding, this stub has no Converter or ConverterParameter property.
    /// </summary>
    public sealed class Binding : BindingBase
    {
        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public object Source { get; set; }
    }

    public sealed class TemplateBinding : BindingBase
    {
        public TemplateBinding()
        {
        }

        public TemplateBinding(string path, BindingMode mode = BindingMode.Default)
        {
            Path = path;
            Mode = mode;
        }

        public string Path { get; set; }
    }

    public sealed class RelativeBindingSource
    {
        RelativeBindingSource()
        {
        }

        public static RelativeBindingSource TemplatedParent { get; } = new RelativeBindingSource();
    }
}
