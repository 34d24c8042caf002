using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;

/// <summary>
/// Gives the id of the certificate in work, which the direct connection sends with a test order.
/// </summary>
public interface ICertificateConfigurationRepository
{
    Task<string> GetCertificateId(CancellationToken cancellationToken);
}
