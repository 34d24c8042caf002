/*
 * Why an inspection happens: Modification 0, NewInstallation 1.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum ReasonForInspection
    {
        Modification = 0,
        NewInstallation
    }
}
