using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;

/// <summary>
/// Represents a query repository of certificate service.
/// </summary>
public interface ICertificateQueryRepository
{
    /// <summary>
    /// Gets summaries.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A read model of <see cref="BuretteTestSummariesReadModel"/></returns>
    Task<Result<BuretteTestSummariesReadModel, IValidationState>> GetSummariesAsync(CancellationToken cancellationToken);
}
