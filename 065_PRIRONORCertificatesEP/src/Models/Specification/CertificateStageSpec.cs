/*
 * Two certificate stages with fixed values: AsFound is zero and AsLeft is one.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    public enum CertificateStageSpec
    {
        AsFound = 0,
        AsLeft = 1
    }
}
