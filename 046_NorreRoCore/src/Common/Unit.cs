/*
 * Measurement units for sizes, with fixed values zero to three.
 */
namespace NorreRo.Core.Common
{
    public enum Unit
    {
        Pixel = 0,
        Inch = 1,
        Centimeter = 2,
        Point = 3
    }
}
