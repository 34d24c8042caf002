/*
 * Creates a certificate context of the requested ICertificateContext type.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    public interface ICertificateContextFactory
    {
        T CreateContext<T>()
            where T : ICertificateContext;
    }
}
