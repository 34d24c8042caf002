/*
 * Hands the value, unaltered, to a RangedNumeric constructed with the fixed arguments 4, false and
 * null.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

#nullable enable

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Rounding;

public class BuretteSystematicErrorRoundingRule : IRoundingRule
{
    public RangedNumeric RoundValue(decimal value)
    {
        return new RangedNumeric(value, 4, false, null);
    }
}
