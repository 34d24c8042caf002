/*
 * Reads and increments two separate counters, one for certificates and one for sample
 * certificates.
 */
namespace NorreRo.Core.Common
{
    public interface ICertificateCounterAccess
    {
        int GetCertificateCounter();
        void IncrementCertificateCounter();

        int GetSampleCertificateCounter();
        void IncrementSampleCertificateCounter();
    }
}
