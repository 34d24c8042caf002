using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;

/// <summary>
/// Represents a repository of <see cref="CompletedDevicesAggregate"/> instances.
/// </summary>
public interface ICompletedDevicesRepository : IRepository
{
    /// <summary>
    /// Persists a <see cref="CompletedDevicesAggregate"/>
    /// </summary>
    /// <param name="aggregate">The <see cref="CompletedDevicesAggregate"/></param>
    /// <param name="cancellationToken">A cancellation token</param>
    /// <returns>A value of operation completed result</returns>
    Task<Result<Unit, IValidationState>> AddOrUpdateAsync(CompletedDevicesAggregate aggregate, CancellationToken cancellationToken);
 }
