/*
 * Maps a scale type to the number of eccentricity test points on its platter. A missing type, a
 * tank type or any unlisted type gives 0.
 */
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests
{
    internal static class EccentricityDefaultPlatterPointsProvider
    {
        /// <summary>
        /// Returning 0 makes CurrentDirectionInAvailableDirections return its invalid (0, 0)
        /// result.
        /// </summary>
        public static int ScaleTypeDefinedPoints(ScaleType? type) {
            if (!type.HasValue) return 0;
            switch (type.Value) {
                case ScaleType.TankDigital: return 0;
                case ScaleType.LargeForkliftPalletMechanical: return 2;
                case ScaleType.PlatformFloorDigital:
                case ScaleType.PlatformFloorMechanical:
                case ScaleType.OrdinaryMechanical:
                case ScaleType.OrdinaryMechanicalLow: return 3;
                case ScaleType.OrdinaryDigital: return 4;
                case ScaleType.PlatformFloorMechanicalEU:
                case ScaleType.FourTiltingScaleDigital:
                    return 6;
                case ScaleType.PlatformFloorMechanicalHigh: return 8;
                case ScaleType.FourTiltingScaleMechanical: return 10;
                case ScaleType.SuspensionMechanical: return 12;
                case ScaleType.FourTiltingScaleDigital10o: return 14;
            }
            return 0;
        }
    }
}
