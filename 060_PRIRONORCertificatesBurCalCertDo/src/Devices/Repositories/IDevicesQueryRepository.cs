using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;

/// <summary>
/// Represents a repository of entities within <see cref="DevicesAggregate"/>
/// </summary>
public interface IDevicesQueryRepository : IRepository
{
    /// <summary>
    /// Gets all devices
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of execution of type <see cref="ReadOnlyCollection{T}"/></returns>
    Task<Result<ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>, IValidationState>> GetDevices(CancellationToken cancellationToken);

    /// <summary>
    /// Gets an entity by serial number and component type
    /// </summary>
    /// <param name="serialNumber">The serial number of the device</param>
    /// <param name="componentType">The component type od device</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>The pointer to the entity</returns>
    Task<Result<OneOf<DsmDevice, ManuallyEnteredDevice>, IValidationState>> GetDevice(string serialNumber, ComponentType componentType, CancellationToken cancellationToken);

    /// <summary>
    /// Gets all devices data
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of execution <see cref="DeviceReadModel"/></returns>
    Task<Result<ReadOnlyCollection<DeviceReadModel>, IValidationState>> GetDeviceReadModels(CancellationToken cancellationToken);

    /// <summary>
    /// Gets buretts source data
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of execution of <see cref="IValidationState"/></returns>
    Task<Result<BuretteReadModel, IValidationState>> GetBuretteReadModel(CancellationToken cancellationToken);

    /// <summary>
    /// Try to get location info of devices
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of execution</returns>
    Task<Result<Maybe<DeviceLocationInfo>, IValidationState>> TryGetDeviceLocation(CancellationToken cancellationToken);

    /// <summary>
    /// Gets a titrator
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A titrator read model</returns>
    Task<Result<DeviceReadModel, IValidationState>> GetTitratorReadModel(CancellationToken cancellationToken);

    /// <summary>
    /// Gets the burette drive read model
    /// </summary>
    /// <param name="cancellationToken">The <see cref="CancellationToken"/></param>
    /// <returns>A result of execution</returns>
    Task<Result<DeviceReadModel, IValidationState>> GetBuretteDriveReadModel(CancellationToken cancellationToken);

    /// <summary>
    /// Determines whether devices information is loaded
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of execution</returns>
    Task<Result<bool, IValidationState>> IsInformationLoaded(CancellationToken cancellationToken);

    /// <summary>
    /// Determines whether devices information is completed
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A result of execution</returns>
    Task<Result<bool, IValidationState>> AreDevicesCompleted(CancellationToken cancellationToken);
}
