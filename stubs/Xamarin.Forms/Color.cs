// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public struct Color : IEquatable<Color>
    {
        /// <summary>
        /// Components are kept as given, not clamped to 0..1 as in Xamarin.Forms.
        /// </summary>
        public Color(double r, double g, double b, double a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public Color(double r, double g, double b) : this(r, g, b, 1)
        {
        }

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public static Color Default => new Color(-1, -1, -1, -1);
        public static Color Transparent => new Color(1, 1, 1, 0);
        public static Color Black => FromRgb(0, 0, 0);
        public static Color White => FromRgb(255, 255, 255);
        public static Color Red => FromRgb(255, 0, 0);
        public static Color Green => FromRgb(0, 128, 0);
        public static Color Blue => FromRgb(0, 0, 255);
        public static Color DarkBlue => FromRgb(0, 0, 139);
        public static Color LightBlue => FromRgb(173, 216, 230);
        public static Color Gray => FromRgb(128, 128, 128);
        public static Color DarkGray => FromRgb(169, 169, 169);
        public static Color LightGray => FromRgb(211, 211, 211);
        public static Color WhiteSmoke => FromRgb(245, 245, 245);
        public static Color Brown => FromRgb(165, 42, 42);
        public static Color Tomato => FromRgb(255, 99, 71);
        public static Color DarkTurquoise => FromRgb(0, 206, 209);
        public static Color Orange => FromRgb(255, 165, 0);
        public static Color OrangeRed => FromRgb(255, 69, 0);
        public static Color Beige => FromRgb(245, 245, 220);
        public static Color CadetBlue => FromRgb(95, 158, 160);

        public static Color FromRgb(int r, int g, int b) => new Color(r / 255.0, g / 255.0, b / 255.0, 1);

        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

        // "#RRGGBB" or "#AARRGGBB"
        public static Color FromHex(string hex)
        {
            // Unlike Xamarin.Forms, a short "#RGB" or "#ARGB" string is read here as one number,
            // so "#F00" gives R 0, G 15/255, B 0 instead of red, and text that is not hex throws
            // FormatException instead of giving Color.Default.
            var digits = hex.TrimStart('#');
            var value = uint.Parse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            var a = digits.Length == 8 ? (int)(value >> 24) : 255;
            return FromRgba((int)(value >> 16) & 255, (int)(value >> 8) & 255, (int)value & 255, a);
        }

        public static implicit operator Color(System.Drawing.Color color) => FromRgba(color.R, color.G, color.B, color.A);

        public bool Equals(Color other) => R == other.R && G == other.G && B == other.B && A == other.A;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => (R, G, B, A).GetHashCode();

        public static bool operator ==(Color left, Color right) => left.Equals(right);

        public static bool operator !=(Color left, Color right) => !left.Equals(right);

        public override string ToString() => $"[Color: A={A}, R={R}, G={G}, B={B}]";
    }
}
