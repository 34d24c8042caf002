using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Devices
{
    /// <summary>
    /// The devices of one BTR certificate: the primary device it was started for, and the devices added after it.
    /// </summary>
    public class WeighingDevicesAggregate : DomainAggregateRoot<DeviceId>
    {
        /// <summary> A certificate holds the primary device and at most 15 more. </summary>
        public const int MaxDevices = 16;

        private readonly ISpecificationFactory _specificationFactory;
        private readonly IDomainEventDispatcher _eventDispatcher;
        private readonly List<WeighingDeviceEntity> _devices = new List<WeighingDeviceEntity>();

        private WeighingDevicesAggregate(WeighingDeviceEntity primary, ISpecificationFactory specificationFactory,
            IDomainEventDispatcher eventDispatcher)
        {
            Id = primary.Id;
            _devices.Add(primary);
            _specificationFactory = specificationFactory;
            _eventDispatcher = eventDispatcher;
        }

        public IReadOnlyCollection<WeighingDeviceEntity> Devices => _devices.AsReadOnly();

        public IEnumerable<DeviceId> Keys => _devices.Select(d => d.Id);

        public WeighingDeviceEntity Primary => _devices.Single(d => d.IsPrimary);

        public WeighingDeviceEntity this[DeviceId id] => _devices.SingleOrDefault(d => d.Id == id);

        public bool ContainsKey(DeviceId id) => _devices.Any(d => d.Id == id);

        public static Result<WeighingDevicesAggregate, IValidationState> Create(WeighingDeviceCandidate primary,
            ISpecificationFactory specificationFactory, IDomainEventDispatcher eventDispatcher)
        {
            if (specificationFactory == null) throw new ArgumentNullException(nameof(specificationFactory));
            if (eventDispatcher == null) throw new ArgumentNullException(nameof(eventDispatcher));

            return WeighingDeviceEntity.Create(primary, true, specificationFactory)
                .Map(device => new WeighingDevicesAggregate(device, specificationFactory, eventDispatcher));
        }

        /// <summary>
        /// Adds a further (not primary) device; a device already held or a full certificate is refused.
        /// </summary>
        public Result<Unit, IValidationState> AddWeighingDevice(WeighingDeviceCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            if (_devices.Any(d => d.Id.Value == candidate.DeviceId))
                return Error("DeviceId", $"Device {candidate.DeviceId} is already in the certificate");
            if (_devices.Count >= MaxDevices)
                return Error("Devices", $"A certificate holds at most {MaxDevices} devices");

            return WeighingDeviceEntity.Create(candidate, false, _specificationFactory)
                .Map(device =>
                {
                    _devices.Add(device);
                    return Unit.Value;
                });
        }

        /// <summary>
        /// Removes a device added after the primary one; the primary device stays.
        /// </summary>
        public Result<Unit, IValidationState> RemoveWeighingDevice(RemoveWeighingDeviceCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var device = this[candidate.DeviceId];
            if (device == null)
                return Error("DeviceId", $"Device {candidate.DeviceId?.Value} is not in the certificate");
            if (device.IsPrimary)
                return Error("DeviceId", "The primary device cannot be removed");

            _devices.Remove(device);
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> SetLocation(DeviceId deviceId, DeviceLocationCandidate location)
        {
            var device = deviceId == null ? null : this[deviceId];
            return device == null
                ? Error("DeviceId", $"Device {deviceId?.Value} is not in the certificate")
                : device.SetLocation(location);
        }

        private static Result<Unit, IValidationState> Error(string property, string message) =>
            ValidationStateBuilder.Zero().AppendError(ValidationError.Error(property, message));
    }
}
