/*
 * Same rounding as the conveyor variant, but the caller supplies the RangeList directly, so there
 * is no repository lookup and no failure fallback.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;

using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;

internal sealed class ValueRangeRoundingRule : IRoundingRule<RangeList>
{       
    public RangedNumeric RoundValue(decimal value, RangeList ranges)
    {
        // A null list throws instead of falling back to the unrounded value.
        if (ranges == null)
        {
            throw new ArgumentNullException(nameof(ranges));
        }

        // The range is chosen by GetValueRange, and its D sets both the rounding step and the
        // trailing step arguments.
        var valueRange = ranges.GetValueRange(value);
        decimal roundedValue = value.RoundIncludeLastRepeatabilityDigit(valueRange.D);
        return RangedNumeric.Create(value, roundedValue,
            null, null, valueRange.D, valueRange.D);
    }
}
