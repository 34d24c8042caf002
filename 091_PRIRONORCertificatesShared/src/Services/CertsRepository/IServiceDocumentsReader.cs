/*
 * Declares a query over the certificate repository that yields the matching CertificateRepoInfo
 * entries, or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Services.CertsRepository
{
    public interface IServiceDocumentsReader
    {
        Task<Result<ICollection<CertificateRepoInfo>, IValidationState>> QueryCertificateRepository(CertificateRepositoryQuery query, CancellationToken cancellationToken);
    }
}
