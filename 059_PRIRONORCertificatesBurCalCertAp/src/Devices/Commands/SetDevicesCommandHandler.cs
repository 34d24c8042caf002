/*
 * Handles a request to set the selected devices. It fetches the currently available devices and
 * pairs each selected entry with the available device that has the same serial number, forming
 * candidates. The device factory turns those candidates into devices, and the devices are stored
 * through the repository. A selection-changed event is dispatched only after a successful save. A
 * failure in the lookup, creation or save skips every later step and becomes the returned
 * validation state; success returns Unit.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Events;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Services;
using PRIRONOR.Certificates.BurCalCert.Domain.Common;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Services;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands {
    public sealed partial class SetDevicesCommandHandler : IRequestHandler<SetDevicesCommand, Result<Unit, IValidationState>> {

        private readonly IDevicesRepository _deviceRepository;
        private readonly IAvailableDevicesService _availableDevicesService;
        private readonly IDeviceFactory _deviceFactory;
        private readonly IApplicationEventDispatcher _eventDispatcher;

        public SetDevicesCommandHandler(
            IDevicesRepository deviceRepository, 
            IAvailableDevicesService availableDevicesService, 
            IDeviceFactory deviceFactory, 
            IApplicationEventDispatcher eventDispatcher
        ) {
            _deviceRepository = deviceRepository.ThrowIfNull(nameof(deviceRepository));
            _availableDevicesService = availableDevicesService.ThrowIfNull(nameof(availableDevicesService));
            _deviceFactory = deviceFactory.ThrowIfNull(nameof(deviceFactory));
            _eventDispatcher = eventDispatcher.ThrowIfNull(nameof(eventDispatcher));
        }

		public async Task<Result<Unit, IValidationState>> Handle(SetDevicesCommand request, CancellationToken cancellationToken) {
            request.ThrowIfNull(nameof(request));

            // Check keeps the created devices as the value but turns a failed save into a failure.
            // Tap runs only on success, so the event is not dispatched when creation or saving
            // failed. AsUnit then drops the devices, leaving only success or the validation state.
            return await BuildDevicesCandidate(request, cancellationToken)
                .Bind(CreateDevices)
                .Check((devices) => _deviceRepository.AddOrUpdateAsync(devices, cancellationToken))
                .Tap((_) => _eventDispatcher.DispatchAsync(new DeviceSelectionChangedEvent(), cancellationToken))
                    .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Each selected device becomes a device of the registry or a manually entered one; the
        /// errors of all of them are reported together.
        /// </summary>
        private Result<System.Collections.ObjectModel.ReadOnlyCollection<OneOf<DsmDevice, ManuallyEnteredDevice>>, IValidationState> CreateDevices(SetDevicesCandidate candidate) =>
            candidate.Devices.Select(_deviceFactory.Create).Aggregate()
                .Map(devices => devices.ToList().AsReadOnly());

        /// <summary>
        /// Candidates are built against the device list fetched for this request, so every
        /// selection in one call is matched against the same snapshot.
        /// </summary>
        private async Task<Result<SetDevicesCandidate, IValidationState>> BuildDevicesCandidate(SetDevicesCommand request, CancellationToken cancellationToken) {
            // If the lookup fails, its failure passes through both Map steps unchanged and no
            // candidates are built.
            return await _availableDevicesService.GetDevices(cancellationToken)
                .Map((IReadOnlyCollection<DeviceDto> availableDevices) => {
                    // A null Devices list is treated as empty, yielding a candidate with no
                    // devices rather than an exception.
                    return (request.Devices ?? Array.Empty<SelectedDeviceDto>()).Select((d) => BuildDeviceCandidate(d, availableDevices));
                })
                .Map((IEnumerable<DeviceCandidate> candidates) => new SetDevicesCandidate(candidates.AsReadOnlyCollection()))
                .ConfigureAwait(false);
        }

        private static DeviceCandidate BuildDeviceCandidate(SelectedDeviceDto currentDeviceDto, IReadOnlyCollection<DeviceDto> availableDevices) {

            // Matching uses the serial number only. If several available devices share a serial
            // number, the first one wins; if none matches, deviceDto is null.
            DeviceDto deviceDto = availableDevices.FirstOrDefault(dsmd => dsmd.SerialNumber == currentDeviceDto.SerialNumber);

            // The local builders are only reached through the null checks in the constructor call
            // below, so their own null guards do not fire on the unmatched path.
            static DeviceEditableDetailsCandidate BuildDsmDataCandidate(DeviceDto deviceDto) {

                deviceDto.ThrowIfNull(nameof(deviceDto));

                return new (
                    deviceDto.ModelName,
                    deviceDto.AssetNumber,
                    deviceDto.Manufacturer
                );
            }

            static DeviceLocationCandidate BuildDeviceLocationCandidate(DeviceDto deviceDto) {

                deviceDto.ThrowIfNull(nameof(deviceDto));

                return new (
                    deviceDto.Building,
                    deviceDto.Floor,
                    deviceDto.Room
                );
            }

            // For an unmatched selection, SerialNumber and ComponentType still come from the
            // selection, while DeviceId, SoftwareVersion, EditableData and Location are all null.
            // For example, a selected serial missing from the available list gives a candidate
            // carrying only those two selected values.
            return new DeviceCandidate(
                DeviceId: deviceDto?.Id,
                SerialNumber: currentDeviceDto.SerialNumber,
                ComponentType: currentDeviceDto.ComponentType,
                SoftwareVersion: deviceDto?.SofwareVersion,
                EditableData: deviceDto is null ? null : BuildDsmDataCandidate(deviceDto),
                Location: deviceDto is null ? null : BuildDeviceLocationCandidate(deviceDto)
            );
        }

	}

}
