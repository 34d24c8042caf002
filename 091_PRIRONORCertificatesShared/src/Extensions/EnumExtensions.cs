/*
 * Sorts ValueChangeReason values into two groups: reasons whose value change is to be ignored, and
 * reasons that cancel a test.
 */
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Extensions
{
    public static class EnumExtensions
    {
        public static bool IsValueChangeIgnoreReason(
            this ValueChangeReason reason)
        {
            // Exactly these three members return true; every other reason returns false.
            return reason == ValueChangeReason.IncorrectLoad ||
                reason == ValueChangeReason.TareChanged ||
                reason == ValueChangeReason.ReadingCopy;
        }

        public static bool IsTestCancellationReason(
            this ValueChangeReason reason)
        {
            // Three different members mark a test cancellation; none of them is in the ignore
            // group above.
            return reason == ValueChangeReason.CancelInterrupted ||
                reason == ValueChangeReason.CancelTechnicalSoftwareDeviceMalfunction ||
                reason == ValueChangeReason.CancelIncorrectTestSetupParams;
        }
    }
}
