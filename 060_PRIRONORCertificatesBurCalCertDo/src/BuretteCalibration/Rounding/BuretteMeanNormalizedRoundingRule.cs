/*
 * Passes the value unchanged to a new RangedNumeric with the fixed arguments 4, false and null; no
 * arithmetic happens here.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

#nullable enable

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Rounding;

public sealed class BuretteMeanNormalizedRoundingRule : IRoundingRule
{
    public RangedNumeric RoundValue(decimal value)
    {
        return new RangedNumeric(value, 4, false, null);
    }
}
