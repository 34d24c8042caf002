/*
 * Implements IRoundingRule by wrapping the given decimal in a RangedNumeric built with the fixed
 * arguments 4, false and null.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Rounding
{
    public sealed class BuretteDispensedVolumeRoundingRule : IRoundingRule
    {
        public RangedNumeric RoundValue(decimal value) =>
            new(value, 4, false, null);
    }
}
