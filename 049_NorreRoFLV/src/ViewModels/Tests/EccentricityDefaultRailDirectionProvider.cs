/*
 * Gives the rail direction for a scale type and derives from it the segment that a reading falls
 * in. RailDirectionForType is the only source of directions. AvailableDirectionsForType turns the
 * direction into a count, and CurrentDirectionInAvailableDirections divides the type's point count
 * by that count.
 */
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests
{
    internal static class EccentricityDefaultRailDirectionProvider
    {
        public static RailDirection? RailDirectionForType(ScaleType? type) {
            if (!type.HasValue) return null;
            switch (type) {
                // Only these two types have rails; every other type returns null.
                case ScaleType.OrdinaryMechanicalLow: return RailDirection.OneWay;
                case ScaleType.FourTiltingScaleDigital: return RailDirection.TwoWays;
            }

            return null;
        }

        public static int AvailableDirectionsForType(ScaleType? type) {
            var railDirection = RailDirectionForType(type);
            if (railDirection.HasValue) {
                switch (railDirection.Value) {
                    case RailDirection.OneWay: return 1;
                    case RailDirection.TwoWays: return 2;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returned for a missing type, zero points or no rail direction.
        /// </summary>
        static readonly (int, int) InvalidDirectionResult = (0, 0);
        public static (int, int) CurrentDirectionInAvailableDirections(ScaleType? type, int currentReading) {
            if (!type.HasValue) return InvalidDirectionResult;
            var totalPlatterPoints = EccentricityDefaultPlatterPointsProvider.ScaleTypeDefinedPoints(type);
            var availableDirections = AvailableDirectionsForType(type);
            if (totalPlatterPoints == 0 || availableDirections == 0) return InvalidDirectionResult;
            // Example for FourTiltingScaleDigital: 6 points over 2 directions gives 4 readings per
            // direction. Reading 3 then yields (0, 2) and reading 5 yields (1, 2).
            var readingByDirection = (totalPlatterPoints / availableDirections) + 1;
            // Only FourTiltingScaleDigital gets a computed index; OrdinaryMechanicalLow, the only
            // other type reaching here, always gets (1, 1).
            return type.HasValue && type.Value == ScaleType.FourTiltingScaleDigital ? (currentReading / readingByDirection, availableDirections) : (1,1);
        }
    }
}
