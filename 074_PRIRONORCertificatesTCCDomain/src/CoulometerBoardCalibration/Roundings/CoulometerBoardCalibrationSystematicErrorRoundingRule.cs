/*
 * Implements IRoundingRule by wrapping the value it is given, unchanged, in a RangedNumeric built
 * with the fixed arguments 4, false and null.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Roundings
{
    internal class CoulometerBoardCalibrationSystematicErrorRoundingRule : IRoundingRule
    {
        public RangedNumeric RoundValue(decimal value)
        {
            return new RangedNumeric(value, 4, false, null);
        }
    }
}
