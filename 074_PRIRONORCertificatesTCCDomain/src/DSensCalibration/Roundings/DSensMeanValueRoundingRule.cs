/*
 * Chooses the RangedNumeric argument for a mean value from the polarization and the unit in
 * DSensRoundingConfig. Microampere at ±2000 gets 8, every other accepted pair gets 7, and any
 * other pair throws.
 */
using System;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings
{
    class DSensMeanValueRoundingRule : IRoundingRule<DSensRoundingConfig>
    {
        public RangedNumeric RoundValue(decimal value, DSensRoundingConfig ctxParam)
        {
            // The switch reads ctxParam, so the guard has to run before it.
            ctxParam.ThrowIfNull(nameof(ctxParam));

            switch (ctxParam.PolarizationValue,ctxParam.Uom)
            {
                case ( -2000m,DSensUnitOfMeasure.Milivolt):
                    return new RangedNumeric(value, 7);
                case ( -2000m, DSensUnitOfMeasure.Microamper):
                    return new RangedNumeric(value, 8);
                
                // At polarization 0 the unit is not looked at, so (0, Microamper) gives 7, while
                // (2000, Microamper) gives 8.
                case ( 0m, _):
                case ( 2000m,DSensUnitOfMeasure.Milivolt):
                    return new RangedNumeric(value, 7);
                case ( 2000m, DSensUnitOfMeasure.Microamper):
                    return new RangedNumeric(value, 8);
                
                // Ends here for any polarization other than -2000, 0 or 2000, and for ±2000 with a
                // unit other than the two listed.
                default:
                    throw new ArgumentException($"Invalid rounding context data: {ctxParam}");
            }
        }
    }
}
