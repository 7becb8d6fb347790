// Stand-in for the ImageCircle plug-in (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    // An Image drawn in a circle; here it is an Image.
    public class CircleImage : Image
    {
    }
}
