/*
 * Picks the arrow image URI for a platter reading from the scale type's rail direction. It returns
 * null when the type is missing or has no rail direction.
 */
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests
{
    internal static class EccentricityDefaultPlatterArrowImageProvider
    {
        public const string RightArrowUri = "/NorreRo.FLV;component/Resources/Images/RightArrow.png";
        public const string LeftArrowUri = "/NorreRo.FLV;component/Resources/Images/LeftArrow.png";
        public static string ReadingPositionDefinedImage(ScaleType? type, int currentReading, int platterPoints) {
            if (!type.HasValue) return null;
            var directionSource = EccentricityDefaultRailDirectionProvider.RailDirectionForType(type);
            if (directionSource.HasValue) {
                switch (directionSource.Value) {
                    case RailDirection.OneWay: return RightArrowUri;
                    // Two-way rails point right for the first half of the readings and left after
                    // it. With 6 points, reading 3 gives right (3 <= 3) and reading 4 gives left;
                    // 4 points always gives right.
                    case RailDirection.TwoWays: return currentReading <= platterPoints / 2 || platterPoints == 4 ? RightArrowUri : LeftArrowUri;
                }
            }
            return null;
        }
    }
}
