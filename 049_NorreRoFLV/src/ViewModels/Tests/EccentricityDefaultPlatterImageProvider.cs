/*
 * Builds the pack URI of the platter diagram for a scale type and reading, paired with a size
 * value. Listed types map to fixed images; the rest use a diagram named by the point count.
 */
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests
{
    internal static class EccentricityDefaultPlatterImageProvider
    {
        public static (string data, int maxSize) ScaleTypeDefinedImage(ScaleType? type, int currentReading, int platterPoints) {
            if (!type.HasValue) return default;
            // A reading of 0 or below selects the base image with no number suffix.
            string currentReadingStr = currentReading > 0 ? currentReading.ToString() : string.Empty;
            // Odd counts round up to even: 3 becomes 4 and loads 4Points…, while even counts stay
            // as they are.
            platterPoints += platterPoints % 2;
            var image = ($"/NorreRo.FLV;component/Resources/Images/{platterPoints}Points{currentReadingStr}.png", 100);
            switch (type) {
                case ScaleType.LargeForkliftPalletMechanical: return ($"/NorreRo.FLV;component/Resources/Images/ForkliftPallet{currentReadingStr}.png", 50);
                case ScaleType.OrdinaryMechanical:
                case ScaleType.OrdinaryMechanicalLow: return ($"/NorreRo.FLV;component/Resources/Images/Rail{currentReadingStr}.png", 50);
                case ScaleType.PlatformFloorDigital:
                case ScaleType.PlatformFloorMechanical: return ($"/NorreRo.FLV;component/Resources/Images/Triangle{currentReadingStr}.png", 120);
                // Tank scales have no platter image, so the result is (null, 0).
                case ScaleType.TankDigital: return default;
                case ScaleType.FourTiltingScaleDigital: return ($"/NorreRo.FLV;component/Resources/Images/6Points{currentReadingStr}.png", 100);
            }

            return image;
        }
    }
}
