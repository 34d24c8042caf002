using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;

/// <summary>
/// A repository for entities of type <see cref="Aggregates.DsmDevice"/>
/// </summary>
public interface IDevicesRepository : IRepository
{
    /// <summary>
    /// Adds or updates data for provided collection of devices data
    /// </summary>
    /// <param name="devices">The list of devices</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of execution</returns>
    Task<Result<Unit, IValidationState>> AddOrUpdateAsync(ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>> devices, CancellationToken cancellationToken);
}
