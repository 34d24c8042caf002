/*
 * Contract for setting up temporary storage for a certificate, either from a certificate aggregate
 * or from an existing id, code and file path.
 */
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;

using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;

public interface ITemporaryStorageService
{
    Task RegisterStorage(BurCalCertCertificateAggregate certificateAggregate, CancellationToken cancellationToken);
    Task RegisterExistingStorage(string certificateId, string certificateCode, string filePath, CancellationToken cancellationToken);
}
