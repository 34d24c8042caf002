/*
 * Declares the audit record of a certificate: it is registered for a new aggregate or for an
 * existing certificate by id and code, updated from aggregate data, then completed or cancelled.
 * The last two calls take no certificate argument.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.TCC.Domain.Certificate;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Services
{
    public interface ICertificateAuditStorageService : IService
    {
        Task UpdateCertificateAudit(TccCertificateAggregate certificateData, CancellationToken cancellationToken);

        Task CompleteCertificateAudit(CancellationToken cancellationToken);

        Task CancelCertificateAudit(CancellationToken cancellationToken);

        Task RegisterAudit(TccCertificateAggregate certificateData, CancellationToken cancellationToken);

        Task RegisterExistingAudit(string certificateId, string certificateCode, CancellationToken cancellationToken);
    }
}
