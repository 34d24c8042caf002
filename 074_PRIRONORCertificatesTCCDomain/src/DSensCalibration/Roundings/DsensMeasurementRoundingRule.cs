/*
 * Picks the RangedNumeric form for a measurement from the polarization in DSensRoundingConfig
 * alone. The unit of measure plays no part here.
 */
using System;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings
{
    class DsensMeasurementRoundingRule : IRoundingRule<DSensRoundingConfig>
    {
        public RangedNumeric RoundValue(decimal value, DSensRoundingConfig ctxParam)
        {
            switch (ctxParam.PolarizationValue)
            {
                // Both -2000 and 2000 use the constructor overload that takes a string instead of
                // a count. Only polarization 0 gets the count 6.
                case -2000m:
                    return new RangedNumeric(value, string.Empty);
                case 0m:
                    return new RangedNumeric(value, 6);
                case 2000m:
                    return new RangedNumeric(value, string.Empty);
                // Any other polarization, for example 1000, throws here instead of falling back to
                // a default form.
                default:
                    throw new ArgumentException($"Invalid polarization value: {ctxParam.PolarizationValue}");
            }
        }
    }
}
