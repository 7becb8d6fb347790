// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class PickerPopupSelectorSettings
    {
        public Color PopupOutsideBackgroundColor { get; set; }
        public string HeaderLabelText { get; set; }
    }
}
