/*
 * Holds one EccentricityTest; it starts null, and UspCertificate.ResetTests nulls it again.
 */
namespace PRIRONOR.Certificates.USP.Models.Eccentricity
{
    public class EccentricityRun
    {
        public EccentricityRun()
        {
        }

        public EccentricityTest EccentricityTest { get; set; }
    }
}
