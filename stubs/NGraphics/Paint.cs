// Stand-in for the NGraphics library (not served by NuGet): colors, pens, brushes and fonts.
using System;
using System.Globalization;

namespace NGraphics
{
    public struct Color : IEquatable<Color>
    {
        public Color(int r, int g, int b, int a = 255)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public int R { get; }
        public int G { get; }
        public int B { get; }
        public int A { get; }

        public static Color FromRGB(int r, int g, int b, int a = 255) => new Color(r, g, b, a);

        /// <summary>
        /// The color as an SVG paint value, without its opacity.
        /// </summary>
        public string ToHex() => string.Format(CultureInfo.InvariantCulture, "#{0:x2}{1:x2}{2:x2}", R, G, B);

        public double Opacity => A / 255.0;

        public bool Equals(Color other) => R == other.R && G == other.G && B == other.B && A == other.A;

        public override bool Equals(object obj) => obj is Color c && Equals(c);

        public override int GetHashCode() => HashCode.Combine(R, G, B, A);
    }

    public static class Colors
    {
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color White = new Color(255, 255, 255);
    }

    public class Pen
    {
        public Pen(Color color, double width = 1)
        {
            Color = color;
            Width = width;
        }

        public Color Color { get; set; }

        public double Width { get; set; }
    }

    public abstract class Brush
    {
    }

    public class SolidBrush : Brush
    {
        public SolidBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class Font
    {
        public Font(string name, double size)
        {
            Name = name;
            Size = size;
        }

        public string Name { get; set; }

        public double Size { get; set; }
    }
}
