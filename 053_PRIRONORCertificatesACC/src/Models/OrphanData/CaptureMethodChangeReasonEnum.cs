/*
 * Reasons for changing the capture method; None is the zero default.
 */
namespace PRIRONOR.Certificates.ACC.Models.OrphanData
{
    public enum CaptureMethodChangeReasonEnum
    {
        None,
        DeviceConnectionPortUnaccessible,
        LmdcNotSupported,
        NonMtDevice
    }
}
