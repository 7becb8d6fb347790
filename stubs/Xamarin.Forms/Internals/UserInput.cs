// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
namespace Xamarin.Forms.Internals
{
    // What the Send... methods check before they play the user.
    static class UserInput
    {
        // A user can touch only an enabled element that is on the screen: it and its parents visible.
        public static bool CanReach(VisualElement element)
        {
            if (element == null || !element.IsEnabled)
                return false;
            for (Element e = element; e != null; e = e.Parent)
                if (e is VisualElement visual && !visual.IsVisible)
                    return false;
            return true;
        }
    }
}
