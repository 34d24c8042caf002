/*
 * Holds crop sizes to a 9:16 portrait ratio by deriving each side from the other; the input for
 * the returned side is ignored.
 */
namespace NorreRo.Controls.Cropping.Impl
{
    public class PortraitOrientation : ICropOrientation
    {
        private const double WidthRatio = 9.0 / 16.0;
        private const double HeightRatio = 16.0 / 9.0;

        public double GetWidth(double originalWidth, double originalHeight)
        {
            // For example, a height of 160 gives a width of 90, and GetHeight turns a width of 90
            // back into 160.
            return originalHeight * WidthRatio;
        }

        public double GetHeight(double originalWidth, double originalHeight)
        {
            return originalWidth * HeightRatio;
        }
    }
}
