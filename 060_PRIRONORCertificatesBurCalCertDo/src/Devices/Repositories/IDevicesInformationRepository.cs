using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;

/// <summary>
/// Represents a information repository of devices.
/// </summary>
public interface IDevicesInformationRepository : IRepository
{
    /// <summary>
    /// Persists devices information aggregate.
    /// </summary>
    /// <param name="aggregate">The information aggregate</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of <see cref="Result{TValue, TError}"/></returns>
    Task<Result<Unit, IValidationState>> AddOrUpdateAsync(DevicesInformationAggregate aggregate, CancellationToken cancellationToken);

    /// <summary>
    /// Removes devices information aggregate from the storage
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A task of work</returns>
    Task RemoveAsync(CancellationToken cancellationToken);
}
