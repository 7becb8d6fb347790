// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
namespace Xamarin.Forms
{
    // Inside a ControlTemplate, shows a view of the templated control, bound with a TemplateBinding
    // to its Content (from ContentView), which becomes the presenter's logical child.
    public class ContentPresenter : ContentView
    {
    }
}
