/*
 * Three inspection outcomes numbered 0 to 2: verified, warning, rejected.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    public enum InspectionResults
    {
        InspectionResultVerified_V = 0,
        InspectionResultWarning_W,
        InspectionResultRejected_R
    }
}
