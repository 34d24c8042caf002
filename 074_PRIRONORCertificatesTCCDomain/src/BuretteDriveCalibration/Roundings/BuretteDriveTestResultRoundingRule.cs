/*
 * Rounds burette drive test results by wrapping the unrounded decimal in a RangedNumeric with
 * precision 4.
 */
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Roundings
{
	internal class BuretteDriveTestResultRoundingRule: IRoundingRule
	{
		public RangedNumeric RoundValue(decimal value)
		{
			return new RangedNumeric(originalValue: value, precision: 4);
		}
	}
}
