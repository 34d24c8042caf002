/*
 * Turns a combined uncertainty into a RangedNumeric by significant digits rather than by a fixed
 * count, keeping the original value next to the shortened one.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Extensions;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings
{
   class DSensCombinedUncertaintyRoundingRule : IRoundingRule
   {
      /// <summary>
      /// Passes 2 to the truncation extension and hands its out value decimals to the constructor
      /// as the third argument, after the raw value and the truncated value.
      /// </summary>
      public RangedNumeric RoundValue(decimal value) => new RangedNumeric(value, value.TruncateToSignificantDigitsWithRounding(out var decimals, 2), decimals);
        
   }
}
