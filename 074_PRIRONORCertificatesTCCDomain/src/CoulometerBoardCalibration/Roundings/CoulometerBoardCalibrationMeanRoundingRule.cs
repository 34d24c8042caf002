/*
 * Maps each ElectricCurrentSet value to the precision passed to RoundToPrecision when
 * CalculateMean rounds an average: 7 for ElectricCurrent000, 5 for ElectricCurrent050 and
 * ElectricCurrent100, and 4 for ElectricCurrent200 through ElectricCurrent400.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Roundings
{
    internal static class CoulometerBoardCalibrationMeanRoundingRule
    {
        public static int GetRounding(ElectricCurrentSet electricCurrentSet)
        {
            switch (electricCurrentSet)
            {
                case ElectricCurrentSet.ElectricCurrent000:
                    return 7;
                case ElectricCurrentSet.ElectricCurrent050:
                case ElectricCurrentSet.ElectricCurrent100:
                    return 5;
                case ElectricCurrentSet.ElectricCurrent200:
                case ElectricCurrentSet.ElectricCurrent300:
                case ElectricCurrentSet.ElectricCurrent400:
                    return 4;
                // Any other value, such as an integer cast to the enum that names no member,
                // throws instead of falling back to a default precision.
                default:
                    throw new NotSupportedException($"Not supported electric current set {electricCurrentSet}");
            }
        }
    }
}
