/*
 * Declares an asynchronous, cancellable fetch of the certificate model that takes no identifier
 * argument.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Domain;

namespace PRIRONOR.Certificates.EP.Repositories
{
    public interface ICertificateRepository
    {
        Task<EpCertificateModel> GetCertificateModel(CancellationToken cancellationToken);
    }
}
