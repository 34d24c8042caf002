/*
 * Sorts ValueChangeReason values into two groups: reasons whose value change is ignored (incorrect
 * load, tare changed, reading copy) and reasons that cancel a test. Any other value returns false
 * from both.
 */
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared
{
    public static class EnumExtensions
	{
		public static bool IsValueChangeIgnoreReason(this ValueChangeReason reason)
		{
			return reason == ValueChangeReason.IncorrectLoad || reason == ValueChangeReason.TareChanged || reason == ValueChangeReason.ReadingCopy;
		}

		public static bool IsTestCancellationReason(this ValueChangeReason reason)
		{
			return reason == ValueChangeReason.CancelInterrupted || reason == ValueChangeReason.CancelTechnicalSoftwareDeviceMalfunction || reason == ValueChangeReason.CancelIncorrectTestSetupParams;
		}
	}
}
