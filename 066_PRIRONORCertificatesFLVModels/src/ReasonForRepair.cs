/*
 * Defines two repair reasons: Modification has value 0 and NewInstallation value 1.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    public enum ReasonForRepair
    {
        Modification,
        NewInstallation
    }
}
