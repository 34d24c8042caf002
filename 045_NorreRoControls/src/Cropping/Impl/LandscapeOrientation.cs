/*
 * Holds crop sizes to a 16:9 landscape ratio; each method ignores the input for the side it
 * returns and derives that side from the other one.
 */
namespace NorreRo.Controls.Cropping.Impl
{
    public class LandscapeOrientation : ICropOrientation
    {
        private const double WidthRatio = 16.0 / 9.0;
        private const double HeightRatio = 9.0 / 16.0;

        public double GetWidth(double originalWidth, double originalHeight)
        {
            // For example, a height of 90 gives a width of 160.
            return originalHeight * WidthRatio;
        }

        public double GetHeight(double originalWidth, double originalHeight)
        {
            return originalWidth * HeightRatio;
        }
    }
}
