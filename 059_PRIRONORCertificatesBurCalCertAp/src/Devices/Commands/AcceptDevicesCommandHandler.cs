/*
 * Records the user's acceptance of the current device list. Handle first confirms that device
 * information has been loaded. It then reads the device read models and maps them into a
 * candidate, which CompletedDevicesAggregate.Create validates. The resulting aggregate is saved,
 * and finally a DevicesAcceptedIntegrationEvent carrying its devices is dispatched. The steps form
 * one Result chain, so the first failing step stops all later ones and its validation state is
 * returned.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Events;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;

public sealed class AcceptDevicesCommandHandler : IRequestHandler<AcceptDevicesCommand, Result<Unit, IValidationState>>
{
    private readonly IApplicationEventDispatcher _applicationEventDispatcher;
    private readonly ICompletedDevicesRepository _completedDevicesRepository;
    private readonly IDevicesQueryRepository _devicesQueryRepository;

    public AcceptDevicesCommandHandler(
        IApplicationEventDispatcher applicationEventDispatcher,
        ICompletedDevicesRepository completedDevicesRepository,
        IDevicesQueryRepository devicesQueryRepository)
    {
        // Null dependencies fail at construction rather than on the first request.
        _applicationEventDispatcher = applicationEventDispatcher.ThrowIfNull(nameof(applicationEventDispatcher));
        _completedDevicesRepository = completedDevicesRepository.ThrowIfNull(nameof(completedDevicesRepository));
        _devicesQueryRepository = devicesQueryRepository.ThrowIfNull(nameof(devicesQueryRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(AcceptDevicesCommand request, CancellationToken cancellationToken)
    {
        request.ThrowIfNull(nameof(request));

        // Check saves the aggregate but passes it on unchanged, so Tap publishes the event only
        // after a successful save. Only Unit or the validation state reaches the caller.
        return await ValidationStateBuilder.AsUnit(EnsureDeviceSelectionHaveNotChanged(cancellationToken)
            .Bind(_ => _devicesQueryRepository.GetDeviceReadModels(cancellationToken))
            .Map(devices => BuildCandidate(devices))
            .Bind(candidate => CompletedDevicesAggregate.Create(candidate))
            .Check(aggregate => _completedDevicesRepository.AddOrUpdateAsync(aggregate, cancellationToken))
            .Tap(aggregate => _applicationEventDispatcher.DispatchAsync(new DevicesAcceptedIntegrationEvent(aggregate.Devices), cancellationToken))).ConfigureAwait(false);
    }

    /// <summary>
    /// Turns the loaded flag into a result: true gives an empty success and false gives a
    /// DeviceErrors.InvalidOperation failure. If IsInformationLoaded itself fails, that failure
    /// passes through Bind untouched.
    /// </summary>
    private async Task<Result<Unit, IValidationState>> EnsureDeviceSelectionHaveNotChanged(CancellationToken cancellationToken)
    {
        return await _devicesQueryRepository.IsInformationLoaded(cancellationToken)
            .Bind(val => val ? ValidationStateBuilder.Pure() : ValidationStateBuilder.Zero().AppendError<Unit>(DeviceErrors.InvalidOperation())).ConfigureAwait(false);
    }

    /// <summary>
    /// A null list or null element throws instead of producing a validation error. Judging the
    /// mapped values is left to CompletedDevicesAggregate.Create.
    /// </summary>
    private static CompletedDevicesCandidate BuildCandidate(ReadOnlyCollection<DeviceReadModel> devices)
    {
        devices.ThrowIfNull(nameof(devices));

        return new CompletedDevicesCandidate(
            devices
            .Select(device =>
            {
                device.ThrowIfNull(nameof(device));
                // Absent model, asset number or manufacturer values become their type's default
                // rather than stopping the mapping.
                var editableDet = new DeviceEditableDetailsCandidate(device.Model.GetValueOrDefault(), device.AssetNumber.GetValueOrDefault(), device.Manufacturer.GetValueOrDefault());
                // A null SerialNumber yields a null serial instead of throwing.
                return new CompletedDeviceCandidate(device.SerialNumber?.Value, device.ComponentType, editableDet);
            })
            .ToReadOnlyCollection());
    }
}
