using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Repositories;

/// <summary>
/// Represents a repository of burette calibration
/// </summary>
public interface IBuretteCalibrationRepository : IRepository
{

    /// <summary>
    /// Gets a root aggregate of burette calibration operation
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of burette calibration operation</returns>
    Task<Result<BuretteCalibrationAggregate, IValidationState>> GetAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Checks existence of aggregate in a storage, returns existing record in none exists
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of <see cref="BuretteCalibrationAggregate"/></returns>
    Task<Result<BuretteCalibrationAggregate, IValidationState>> TryGetAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Persists burette calibration
    /// </summary>
    /// <param name="entity">Burette calibration aggregate</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of operation</returns>
    Task<Result<Unit, IValidationState>> AddOrUpdateAsync(BuretteCalibrationAggregate entity, CancellationToken cancellationToken);

    /// <summary>
    /// Gets current burette calibration step
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>The current read model of <see cref="CurrentBurreteCalibrationReadModel"/></returns>
    Task<Result<CurrentBurreteCalibrationReadModel, IValidationState>> GetCurrentCalibrationStep(CancellationToken cancellationToken);
}
