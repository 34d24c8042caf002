/*
 * Rounding rule for polarization gain and offset test results: it keeps the raw value and passes
 * the fixed argument 3. Unlike its sibling rules, this class is public.
 */
using System.Runtime.CompilerServices;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings
{
   public class DSensPolarizationGainAndOffsetTestResultRoundingRule : IRoundingRule
   {
      public RangedNumeric RoundValue(decimal value) => new RangedNumeric(value, 3);
   }
}
