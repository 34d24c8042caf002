using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Repositories.Impl
{
    /// <summary>
    /// Holds the one device collection of the certificate; single devices are read from it by id.
    /// </summary>
    public class WeighingDevicesRepository : IWeighingDevicesRepository
    {
        private readonly IEntityRepository<WeighingDevicesAggregate> _repository;

        public WeighingDevicesRepository(IEntityRepository<WeighingDevicesAggregate> repository) =>
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));

        public async Task<Result<Unit, IValidationState>> AddWeighingDevices(WeighingDevicesAggregate weighingDevices, CancellationToken cancellationToken)
        {
            if (weighingDevices == null) throw new ArgumentNullException(nameof(weighingDevices));

            if (await _repository.TryGetFromRepository(out _, cancellationToken).ConfigureAwait(false))
                return Error<Unit>("Devices", "Devices already registered");

            await _repository.AddToRepository(weighingDevices, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }

        public async Task<Result<WeighingDevicesAggregate, IValidationState>> GetWeighingDevices(CancellationToken cancellationToken) =>
            await _repository.TryGetFromRepository(out var devices, cancellationToken).ConfigureAwait(false)
                ? ValidationStateBuilder.Pure(devices)
                : Error<WeighingDevicesAggregate>("Devices", "Devices not registered");

        public async Task<Result<WeighingDeviceEntity, IValidationState>> GetPrimaryWeighingDevice(CancellationToken cancellationToken) =>
            (await GetWeighingDevices(cancellationToken).ConfigureAwait(false)).Map(devices => devices.Primary);

        public async Task<Result<WeighingDeviceEntity, IValidationState>> GetWeighingDevice(DeviceId deviceId, CancellationToken cancellationToken = default) =>
            (await GetWeighingDevices(cancellationToken).ConfigureAwait(false))
                .Bind(devices => devices[deviceId] is { } device
                    ? ValidationStateBuilder.Pure(device)
                    : Error<WeighingDeviceEntity>(nameof(deviceId), $"Device {deviceId?.Value} is not registered"));

        public async Task<Result<Unit, IValidationState>> AddWeighingDevice(WeighingDeviceCandidate candidate, CancellationToken cancellationToken) =>
            (await GetWeighingDevices(cancellationToken).ConfigureAwait(false)).Bind(devices => devices.AddWeighingDevice(candidate));

        private static Result<T, IValidationState> Error<T>(string property, string message) =>
            ValidationStateBuilder.Zero<T>().AppendError(ValidationError.Error(property, message));
    }
}
