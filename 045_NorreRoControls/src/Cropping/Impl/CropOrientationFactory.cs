/*
 * Maps a CropOrientationType to a new object that constrains crop sizes. Default is a shared
 * instance used by CropRectangle and CropThumb, and each call returns a fresh orientation.
 */
using System;

namespace NorreRo.Controls.Cropping.Impl
{
    public class CropOrientationFactory : ICropOrientationFactory
    {
        public static readonly ICropOrientationFactory Default = new CropOrientationFactory();

        public ICropOrientation CreateOrientation(CropOrientationType orientationType)
        {
            switch (orientationType)
            {
                case CropOrientationType.FreeFlow:
                    return new FreeOrientation();
                case CropOrientationType.Landscape:
                    return new LandscapeOrientation();
                case CropOrientationType.Portrait:
                    return new PortraitOrientation();
                default:
                    // Any value other than the three known types throws
                    // ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(nameof(orientationType));
            }
        }
    }
}
