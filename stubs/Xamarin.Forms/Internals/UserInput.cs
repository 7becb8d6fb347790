// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;

namespace Xamarin.Forms.Internals
{
    // What the Send... methods check before they play the user.
    static class UserInput
    {
        // A user can touch only an enabled element that is on the screen: it and its parents visible.
        public static void CheckReachable(VisualElement element)
        {
            if (element == null)
                throw new InvalidOperationException("The user cannot touch it: it is on no view.");
            if (!element.IsEnabled)
                throw new InvalidOperationException($"The user cannot touch this {element.GetType().Name}: it is disabled.");
            for (Element e = element; e != null; e = e.Parent)
                if (e is VisualElement visual && !visual.IsVisible)
                    throw new InvalidOperationException($"The user cannot touch this {element.GetType().Name}: it is hidden.");
        }
    }
}
