/*
 * Declares how certificate audits are stored: registering an audit from initial certificate data
 * or from an id, code and file path, then updating it and completing it.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services
{
	public interface ICertificateAuditStorageService
	{
		Task UpdateCertificateAudit(InitialCertificate certificateData, CancellationToken cancellationToken);

		Task CompleteCertificateAudit(CancellationToken cancellationToken);

		Task RegisterAudit(InitialCertificate certificateData, CancellationToken cancellationToken);

		Task RegisterExistingAudit(string certificateId, string certificateCode, string filePath, CancellationToken cancellationToken);
	}
}
