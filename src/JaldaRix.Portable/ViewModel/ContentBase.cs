/*
 * Subclass of ContentPage that adds nothing beyond a parameterless constructor.
 */
using Xamarin.Forms;

namespace JaldaRix.Portable.ViewModel
{
    public class ContentBase : ContentPage
    {
        public ContentBase()
        {

        }
    }
}
