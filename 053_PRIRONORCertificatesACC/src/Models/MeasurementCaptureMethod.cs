/*
 * Lists how a measurement is captured: none, manual or LMDC.
 */
namespace PRIRONOR.Certificates.ACC.Models
{
    public enum MeasurementCaptureMethod
    {
        None,
        Manual,
        LMDC
    }
}
