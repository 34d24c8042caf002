/*
 * A single certificate stage; JoinedAsFoundAsLeft is 3, the sum of AsFound (1) and AsLeft (2).
 */
namespace PRIRONOR.Certificates.Shared.Enums
{
    public enum CertificateStage {
        None = 0,
        AsFound = 1,
        AsLeft = 2,
        JoinedAsFoundAsLeft = 3
    }
}
