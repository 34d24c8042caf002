using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Extensions;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Roundings
{
	internal class CoulometerBoardCalibrationExpandedUncertaintyValueRoundingRule: IRoundingRule
	{
		public RangedNumeric RoundValue(decimal value)
		{
			// The precision is not fixed here but set by the truncation to significant digits.
			var newValue = value.TruncateToSignificantDigitsWithRounding(out var precision);
			// The unrounded value is kept as the original value next to the truncated one.
			return new RangedNumeric(originalValue: value, roundedValue: newValue, precision: precision);
		}
	}
}
