// Stand-in for Xamarin.Essentials (not the real product): plain, no device; see README.md.
namespace Xamarin.Essentials
{
    // The display of a common phone, in pixels.
    public static class DeviceDisplay
    {
        /// <summary>
        /// Fixed here; Xamarin.Essentials reads the device's current display.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2340, 2.75);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }
}
