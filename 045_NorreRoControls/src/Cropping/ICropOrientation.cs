/*
 * Lists crop orientation kinds, and contracts for deriving a crop's width and height from an
 * original size, with a factory per kind.
 */
namespace NorreRo.Controls.Cropping
{
    public enum CropOrientationType
    {
        FreeFlow = 0,
        Portrait = 1,
        Landscape = 2
    }

    public interface ICropOrientation
    {
        double GetWidth(double originalWidth, double originalHeight);
        double GetHeight(double originalWidth, double originalHeight);
    }

    public interface ICropOrientationFactory
    {
        ICropOrientation CreateOrientation(CropOrientationType orientationType);
    }
}
