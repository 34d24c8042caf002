/*
 * Applies no constraint: each method returns the side it is given, so the crop keeps whatever
 * shape the user drags.
 */
namespace NorreRo.Controls.Cropping.Impl
{
    public class FreeOrientation : ICropOrientation
    {
        public double GetWidth(double originalWidth, double originalHeight)
        {
            return originalWidth;
        }

        public double GetHeight(double originalWidth, double originalHeight)
        {
            return originalHeight;
        }
    }
}
