/*
 * Value object for an EVA device built from a certificate device candidate. Create validates the
 * candidate, then creates the component id and then the device id, and each Bind stops at the
 * first failure. On success it builds the object with ComponentType fixed to Eva. The model name
 * must appear in one of two fixed lists, and these lists also drive the volumetric and coulometric
 * flags.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo;
using ValueObject = CSharpFunctionalExtensions.ValueObject;
using System;
using System.Collections.Generic;
using System.Linq;
using MediatR;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects
{
    public sealed class EvaDevice : ValueObject
    {
        /// <summary>
        /// Model names are matched with exact, case-sensitive string equality. So "eva v1" is
        /// neither volumetric nor coulometric, and it fails validation.
        /// </summary>
        internal static readonly string[] VolumetricModelNames = { "EVA V1", "EVA V3", "EVA V1 Base", "EVA V3 Base" };
        internal static readonly string[] CoulometricModelNames = { "EVA C1", "EVA C3", "EVA C1 Base", "EVA C3 Base" };

        /// <summary>
        /// The private constructor together with required init properties means instances come only
        /// from the object initializer in Create.
        /// </summary>
        private EvaDevice()
        {
        }

        public required ComponentId ComponentId { get; init; }

        public required ComponentType ComponentType { get; init; }

        public required DeviceId DeviceId { get; init; }

        public required string SerialNumber { get; init; }

        public required string ModelName { get; init; }

        public required string Manufacturer { get; init; }

        public required string AssetNumber { get; init; }

        internal bool IsVolumetric => VolumetricModelNames.Contains(ModelName);

        internal bool IsCoulometric => CoulometricModelNames.Contains(ModelName);

        internal static Result<EvaDevice, IValidationState> Create(CertificateDeviceCandidate candidate)
        {
            return ValidateSelf(candidate).
                Bind(_ => ComponentId.Create(candidate.ComponentId)).
                Bind(compId =>
                    DeviceId.Create(candidate.DeviceId)
                        .Map(deviceId => new
                        {
                            ComponentId = compId,
                            DeviceId = deviceId
                        }))
                .Map(val => new EvaDevice
                {
                    ComponentId = val.ComponentId,
                    ComponentType = ComponentType.Eva,
                    DeviceId = val.DeviceId,
                    ModelName = candidate.ModelName,
                    SerialNumber = candidate.SerialNumber,
                    Manufacturer = candidate.Manufacturer,
                    AssetNumber = candidate.AssetNumber,
                });
        }

        private static Result<Unit, IValidationState> ValidateSelf(CertificateDeviceCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));
            
            // Null-or-empty checks apply only to the model name and the serial number.
            // Manufacturer and asset number are not checked. The model name must also be one of
            // the eight listed names.
            return ValidationStateBuilder.Pure().
                AppendErrors(candidate.ModelName.AutoRequireArgument(argName: "candidate.ModelName").NotNullOrEmpty().Errors).
                AppendErrors(candidate.SerialNumber.AutoRequireArgument(argName: "candidate.SerialNumber").NotNullOrEmpty().Errors).
                Ensure(VolumetricModelNames.Concat(CoulometricModelNames).Contains(candidate.ModelName), DeviceErrors.ModelNameIsInvalid(candidate.ModelName));
        }

        /// <summary>
        /// ComponentId and ComponentType are left out, so two devices that differ only in component
        /// id compare equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return DeviceId;
            yield return ModelName;
            yield return SerialNumber;
            yield return Manufacturer;
            yield return AssetNumber;
        }
    }
}
