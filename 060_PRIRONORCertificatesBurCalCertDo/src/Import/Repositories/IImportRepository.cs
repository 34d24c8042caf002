using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.BurCalCert.Domain.Import.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Import.Repositories;

/// <summary>
/// Represents a repository of Import module
/// </summary>
public interface IImportRepository : IRepository
{
    /// <summary>
    /// Gets a root aggregate of test equipment
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of test equipment aggregate</returns>
    Task<Result<ImportAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Checks existence of aggregate in a storage, returns existing record in none exists
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of <see cref="ImportAggregate"/></returns>
    Task<Result<ImportAggregate, IValidationState>> TryGetAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Persists aggregate
    /// </summary>
    /// <param name="aggregate">The aggregate</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of operation</returns>
    Task<Result<Unit, IValidationState>> AddOrUpdateAsync(ImportAggregate aggregate, CancellationToken cancellationToken);

    /// <summary>
    /// Removes a root aggregate of certificate operation
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>The asynchronous operation</returns>
    Task RemoveAsync(CancellationToken cancellationToken);
}
