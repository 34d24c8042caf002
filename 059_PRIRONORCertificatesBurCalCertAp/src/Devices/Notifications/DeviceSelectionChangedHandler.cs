/*
 * Handles each DeviceSelectionChangedEvent published through MediatR by calling the devices
 * information repository's RemoveAsync, without reading anything from the event itself.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Events;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Notifications;

public sealed class DeviceSelectionChangedHandler : INotificationHandler<DeviceSelectionChangedEvent>
{
    private readonly IDevicesInformationRepository _devicesInformationRepository;
    public DeviceSelectionChangedHandler(IDevicesInformationRepository devicesInformationRepository)
    {
        // ThrowIfNull rejects a missing repository at construction, so Handle can use the field
        // without its own null check.
        _devicesInformationRepository = devicesInformationRepository.ThrowIfNull(nameof(devicesInformationRepository));
    }
    public async Task Handle(DeviceSelectionChangedEvent notification, CancellationToken cancellationToken)
    {
        // ConfigureAwait(false) lets the continuation run without returning to the caller's
        // synchronization context.
        await _devicesInformationRepository.RemoveAsync(cancellationToken).ConfigureAwait(false);
    }
}
