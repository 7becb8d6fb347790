// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
// Only Page is defined in iOSSpecific and only TabbedPage in AndroidSpecific: any other type there
// would make Label, ListView... ambiguous in the files that import those namespaces. Their enums live
// one level up, which also gives the namespace Xamarin.Forms.PlatformConfiguration its types.
namespace Xamarin.Forms.PlatformConfiguration
{
    public enum LargeTitleDisplayMode
    {
        Automatic,
        Always,
        Never
    }

    public enum ToolbarPlacement
    {
        Default,
        Top,
        Bottom
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    // iOS settings of a page, attached to it; nothing reads them here.
    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty =
            BindableProperty.CreateAttached("UseSafeArea", typeof(bool), typeof(Page), false);
        public static readonly BindableProperty LargeTitleDisplayProperty =
            BindableProperty.CreateAttached("LargeTitleDisplay", typeof(LargeTitleDisplayMode), typeof(Page), LargeTitleDisplayMode.Automatic);

        public static bool GetUseSafeArea(BindableObject element) => (bool)element.GetValue(UseSafeAreaProperty);

        public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    // Android settings of a tabbed page, attached to it; nothing reads them here.
    public static class TabbedPage
    {
        public static readonly BindableProperty ToolbarPlacementProperty =
            BindableProperty.CreateAttached("ToolbarPlacement", typeof(ToolbarPlacement), typeof(TabbedPage), ToolbarPlacement.Default);
    }
}
