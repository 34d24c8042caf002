/*
 * Declares registration of temporary storage, either from a new certificate aggregate or for an
 * existing certificate identified by id, code and file path.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.TCC.Domain.Certificate;

namespace PRIRONOR.Certificates.TCC.Application.TemporaryStorage
{
    public interface ITemporaryStorageService
    {
        Task RegisterStorage(TccCertificateAggregate certificateAggregate, CancellationToken cancellationToken);
        Task RegisterExistingStorage(string certificateId, string certificateCode, string filePath, CancellationToken cancellationToken);
    }
}
