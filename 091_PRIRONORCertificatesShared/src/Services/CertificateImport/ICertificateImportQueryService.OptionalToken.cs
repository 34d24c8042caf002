/*
 * Declares an asynchronous query that returns certificate import summaries for a repository query,
 * or a validation state when it fails.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;

namespace PRIRONOR.Certificates.Shared.Services.CertificateImport;

public interface ICertificateImportQueryService
{
    /// <summary>
    /// The cancellation token has a default, so callers may leave it out.
    /// </summary>
    Task<Result<IReadOnlyCollection<CertificateImportSummary>, IValidationState>> QueryCertificatesAsync(
        CertificateRepositoryQuery query,
        CancellationToken cancellationToken = default);
}
