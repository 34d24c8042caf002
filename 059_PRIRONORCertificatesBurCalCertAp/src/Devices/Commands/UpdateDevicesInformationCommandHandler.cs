/*
 * Updates the editable details of the devices listed in a command and saves them in one repository
 * call. Handle drops manipulator and burette entries. UpdateDevices then runs SetDetails for every
 * remaining entry, and each call fetches its device by serial number and component type. The
 * repository is called with all devices only when every lookup and update succeeds. DSM devices
 * pass through unchanged, while manually entered devices receive the model, asset number and
 * manufacturer from their entry.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands
{
    using CSharpFunctionalExtensions;
    using MediatR;
    using NorreRo.Common.Domain.Extensions;
    using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.BurCalCert.Domain.Common;
    using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
    using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
    using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

    public sealed class UpdateDevicesInformationCommandHandler
        : IRequestHandler<UpdateDevicesInformationCommand, Result<Unit, IValidationState>>
    {
        private readonly IDevicesQueryRepository _devicesQueryRepository;

        private readonly IDevicesRepository _devicesRepository;

        public UpdateDevicesInformationCommandHandler(
            IDevicesRepository devicesRepository,
            IDevicesQueryRepository devicesQueryRepository)
        {
            _devicesQueryRepository = devicesQueryRepository.ThrowIfNull(nameof(devicesQueryRepository));
            _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            UpdateDevicesInformationCommand request,
            CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));
            // Manipulator and burette entries are dropped before lookup (the burette is the
            // certificate's device, not a selected one), so they are never fetched, validated
            // or saved. A null device list stays null here.
            var filteredDtos = request.Devices?
                .Where(d => d.ComponentType != ComponentType.Manipulator && d.ComponentType != ComponentType.Burette)
                .ToReadOnlyCollection();
            return await UpdateDevices(filteredDtos, cancellationToken).ConfigureAwait(false);
        }

        private async Task<Result<Unit, IValidationState>> UpdateDevices(
            System.Collections.ObjectModel.ReadOnlyCollection<DeviceInfoDto> dtos,
            CancellationToken cancellationToken)
        {
            // Task.WhenAll starts SetDetails for every entry at once and waits for all of them.
            // ValidationStateBuilder.Aggregate combines their results, and Map calls
            // AddOrUpdateAsync only on success, so a single failed entry means that no device is
            // saved.
            return await ValidationStateBuilder.Aggregate(await Task.WhenAll(dtos
                .Select(dto => SetDetails(dto, cancellationToken)))
                    .ConfigureAwait(false))
                        .Map(devices => _devicesRepository
                            .AddOrUpdateAsync(devices.ToReadOnlyCollection(), cancellationToken))
                                .AsUnit<Result<Unit, IValidationState>>()
                                .ConfigureAwait(false);
        }

        private async Task<Result<OneOf<DsmDevice, ManuallyEnteredDevice>, IValidationState>> SetDetails(
            DeviceInfoDto dto,
            CancellationToken cancellationToken)
        {
            // Check keeps the fetched device as the value, so the repository later receives the
            // same instance that SetDetails changed. A failed lookup or a rejected details
            // candidate becomes this entry's failure. DSM devices pass through Pure and keep their
            // details, whatever model, asset number and manufacturer the entry carries.
            return await _devicesQueryRepository
                .GetDevice(dto.SerialNumber, dto.ComponentType, cancellationToken)
                .Check(device => device.Match(
                    dsmDevice => ValidationStateBuilder.Pure(),
                    manuallyEnteredDevice => manuallyEnteredDevice.SetDetails(new DeviceEditableDetailsCandidate(
                        dto.Model,
                        dto.AssetNumber,
                        dto.Manufacturer))))
                        .ConfigureAwait(false);
        }
    }
}
