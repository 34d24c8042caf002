using System;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Devices
{
    /// <summary>
    /// A weighing device under test. The certificate's own device is the primary one; devices added later are not.
    /// </summary>
    public class WeighingDeviceEntity : Entity<DeviceId>
    {
        private readonly ISpecificationFactory _specificationFactory;

        private WeighingDeviceEntity(DeviceId id, bool isPrimary, WeighingDeviceCandidate candidate,
            WeighingDeviceRangeCollection ranges, ISpecificationFactory specificationFactory)
        {
            Id = id;
            IsPrimary = isPrimary;
            Type = candidate.Type;
            InstrumentType = candidate.InstrumentType;
            Model = candidate.Model;
            SerialNumber = candidate.SerialNumber;
            UnitOfMeasure = candidate.UnitOfMeasure;
            AlternateModel = candidate.AlternateModel;
            Class = candidate.Class;
            Manufacturer = candidate.Manufacturer;
            AssetNumber = candidate.AssetNumber;
            AlternateAssetNumber = candidate.AlternateAssetNumber;
            Description = candidate.Description;
            Location = DeviceLocationObject.Create(candidate.Location);
            Ranges = ranges;
            _specificationFactory = specificationFactory;
        }

        public bool IsPrimary { get; }
        public DeviceType Type { get; }
        public InstrumentType InstrumentType { get; }
        public string Model { get; }
        public string SerialNumber { get; }
        public MassUnitOfMeasure UnitOfMeasure { get; }
        public string AlternateModel { get; }
        public DeviceClass Class { get; }
        public string Manufacturer { get; }
        public string AssetNumber { get; }
        public string AlternateAssetNumber { get; }
        public string Description { get; }
        public DeviceLocationObject Location { get; private set; }
        public WeighingDeviceRangeCollection Ranges { get; }

        /// <summary>
        /// A device needs at least one range; the ranges and the id are checked before anything is built.
        /// </summary>
        internal static Result<WeighingDeviceEntity, IValidationState> Create(WeighingDeviceCandidate candidate, bool isPrimary,
            ISpecificationFactory specificationFactory)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (specificationFactory == null) throw new ArgumentNullException(nameof(specificationFactory));

            return specificationFactory.IsSatisfiedBy(candidate)
                .AppendErrors(candidate.Ranges.AutoRequireArgument("Ranges").NotNull()
                    .Must(r => r.Count > 0, "A weighing device needs at least one range").Errors)
                .Bind(_ => (candidate.Ranges ?? Enumerable.Empty<WeighingDeviceRangeCandidate>())
                    .Select(WeighingDeviceRangeEntity.Create)
                    .Fold(LinkedList.Append, ValidationStateBuilder.Pure<System.Collections.Generic.LinkedList<WeighingDeviceRangeEntity>>()))
                .Combine(DeviceId.Create(candidate.DeviceId), ValidationStateBuilder.Flatten)
                .Map((ranges, id) => new WeighingDeviceEntity(id, isPrimary, candidate, new WeighingDeviceRangeCollection(ranges), specificationFactory));
        }

        public Result<Unit, IValidationState> SetLocation(DeviceLocationCandidate candidate) =>
            _specificationFactory.IsSatisfiedBy(candidate)
                .Map(_ =>
                {
                    Location = DeviceLocationObject.Create(candidate);
                    return Unit.Value;
                });
    }
}
