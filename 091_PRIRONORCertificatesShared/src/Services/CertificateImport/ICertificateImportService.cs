/*
 * Asynchronously queries certificates matching a repository query and returns a collection of
 * import summaries; the cancellation token must be passed.
 */
using PRIRONOR.Certificates.Shared.Services.CertsRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Services.CertificateImport {
	public interface ICertificateImportService {
		Task<ICollection<CertificateImportSummary>> QueryCertificatesAsync(CertificateRepositoryQuery query, CancellationToken cancellationToken);
	}
}
