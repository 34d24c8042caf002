/*
 * Pixels per unit at 96 per inch, so Cm ≈ 37.8 and Pt ≈ 1.333.
 */
namespace NorreRo.Core.Common
{
    public struct PixelUnitFactor
    {
        public const double Px = 1.0D;
        public const double Inch = 96.0D;
       
        public const double Cm = Inch/2.54D;
        public const double Pt = Inch/72.0D;
    }
}
