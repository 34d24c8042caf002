/*
 * Handles AbandonDeviceCommand by loading the weighing-devices aggregate, asking it to remove the
 * requested device, and announcing the removal as an application event. The lookup, the removal
 * and the dispatch are chained as a Result pipeline. A validation failure at any step skips the
 * later steps and goes back to the MediatR caller as the error side.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Application.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands.Handlers;

public class AbandonBasicTestCommandHandler : IRequestHandler<AbandonDeviceCommand, Result<Unit, IValidationState>>
{
	private readonly IWeighingDevicesRepository _devicesRepository;
	private readonly IApplicationEventDispatcher _eventDispatcher;

	public AbandonBasicTestCommandHandler (IWeighingDevicesRepository devicesRepository, IApplicationEventDispatcher eventDispatcher)
	{
		_devicesRepository = devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));
		_eventDispatcher = eventDispatcher ?? throw new ArgumentNullException(nameof(eventDispatcher));
	}

	public async Task<Result<Unit, IValidationState>> Handle (AbandonDeviceCommand request, CancellationToken cancellationToken)
	{
		if (request == null) throw new ArgumentNullException(nameof(request));

		// Map puts the aggregate back in place of the removal's own value so the awaited Tap can
		// inspect it. Tap passes the aggregate through unchanged, and AsUnit drops it at the end.
		return await (await _devicesRepository.GetWeighingDevices(cancellationToken).ConfigureAwait(false))
			.Bind(devices => devices.RemoveWeighingDevice(request.Device)
							.Map(_ => devices))
			.Tap(async (WeighingDevicesAggregate d) =>
			{
				// The event is dispatched only when the device id is no longer a key of the
				// aggregate after removal, so a successful removal that still leaves the key
				// present sends nothing.
				if (!d.ContainsKey(request.Device.DeviceId))
				{
					await _eventDispatcher.DispatchAsync(new DeviceRemovedEvent() { DeviceId = request.Device.DeviceId }, cancellationToken).ConfigureAwait(false);
				}
			})
			.AsUnit()
			.ConfigureAwait(false);
	}
}
