// Stand-in for the NGraphics library (not served by NuGet): the geometry types that the
// certificate graphs call.
using System;

namespace NGraphics
{
    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public static Point operator +(Point a, Point b) => new Point(a.X + b.X, a.Y + b.Y);

        public static Point operator +(Point a, Size b) => new Point(a.X + b.Width, a.Y + b.Height);

        public static Point operator -(Point a, Point b) => new Point(a.X - b.X, a.Y - b.Y);

        public static Point operator -(Point a) => new Point(-a.X, -a.Y);
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }

        public static Size operator /(Size a, double d) => new Size(a.Width / d, a.Height / d);
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public Size Size => new Size(Width, Height);
    }

    /// <summary>
    /// An affine transform in SVG matrix form [A C E; B D F; 0 0 1]. a * b applies b first, then a.
    /// </summary>
    public struct Transform : IEquatable<Transform>
    {
        public Transform(double a, double b, double c, double d, double e, double f)
        {
            A = a;
            B = b;
            C = c;
            D = d;
            E = e;
            F = f;
        }

        public double A { get; }
        public double B { get; }
        public double C { get; }
        public double D { get; }
        public double E { get; }
        public double F { get; }

        public static Transform Identity => new Transform(1, 0, 0, 1, 0, 0);

        public static Transform Translate(double dx, double dy) => new Transform(1, 0, 0, 1, dx, dy);

        public static Transform Scale(double sx, double sy) => new Transform(sx, 0, 0, sy, 0, 0);

        public static Transform Rotate(double degrees)
        {
            var r = degrees * Math.PI / 180.0;
            var cos = Math.Cos(r);
            var sin = Math.Sin(r);
            return new Transform(cos, sin, -sin, cos, 0, 0);
        }

        /// <summary>
        /// Scales by the same factor in both directions, keeping the center point where it is.
        /// </summary>
        public static Transform ScaleAt(double scale, Point center) =>
            Translate(center.X, center.Y) * Scale(scale, scale) * Translate(-center.X, -center.Y);

        public static Transform operator *(Transform a, Transform b) => new Transform(
            a.A * b.A + a.C * b.B,
            a.B * b.A + a.D * b.B,
            a.A * b.C + a.C * b.D,
            a.B * b.C + a.D * b.D,
            a.A * b.E + a.C * b.F + a.E,
            a.B * b.E + a.D * b.F + a.F);

        public bool Equals(Transform other) =>
            A == other.A && B == other.B && C == other.C && D == other.D && E == other.E && F == other.F;

        public override bool Equals(object obj) => obj is Transform t && Equals(t);

        public override int GetHashCode() => HashCode.Combine(A, B, C, D, E, F);
    }
}
