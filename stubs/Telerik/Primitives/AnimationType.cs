// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
namespace Telerik.XamarinForms.Primitives
{
    public enum AnimationType
    {
        Animation6,
        Animation7,
        Gear,
        Windows
    }
}
