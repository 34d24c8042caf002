/*
 * Turns a certificate device candidate into a validated burette device entity. Create first runs
 * Validate, which throws on a null candidate and gathers errors for a default Id, a null model
 * name or a null serial number. Only if that passes does it build the device ID, then combine it
 * with the serial-number and volume value objects, merging their failures through
 * ValidationStateBuilder.Flatten. The three values are then mapped into a new entity whose details
 * are init-only.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Entities
{
    public sealed class BuretteDevice : Entity<DeviceId>
    {
        public const bool AreDetailsEditable = false;

        /// <summary>
        /// Private so that instances come only from Create, which fills every property in its
        /// object initializer.
        /// </summary>
        private BuretteDevice()
        {
        }


        /// <summary>
        /// Derived from the model name by BuretteVolume.Create rather than supplied directly by the
        /// candidate.
        /// </summary>
        public BuretteVolume Volume { get; init; } = null!;
        public DeviceSerialNumber SerialNumber { get; init; } = null!;

        public string ModelName { get; init; } = null!;
        public string Manufacturer { get; init; } = null!;
        public string AssetNumber { get; init; } = null!;
        public string SoftwareVersion { get; init; } = null!;

        public static Result<BuretteDevice, IValidationState> Create(CertificateDeviceCandidate candidate)
        {
            // Bind means DeviceId.Create runs only when Validate succeeds, so a failed basic check
            // never reaches the value-object factories.
            return Validate(candidate)
                .Bind(_ => DeviceId.Create(candidate.Id))
                .Combine(DeviceSerialNumber.Create(candidate.SerialNumber), ValidationStateBuilder.Flatten)
                .Combine(BuretteVolume.Create(candidate.ModelName), ValidationStateBuilder.Flatten)
                .Map((id, serialNumber, volume) =>
                    new BuretteDevice
                    {
                        Id = id,
                        Volume = volume,
                        SerialNumber = serialNumber,
                        ModelName = candidate.ModelName,
                        Manufacturer = candidate.Manufacturer,
                        AssetNumber = candidate.AssetNumber,
                        SoftwareVersion = candidate.SoftwareVersion
                    });
        }

        private static Result<Unit, IValidationState> Validate(CertificateDeviceCandidate candidate)
        {
            // A null candidate throws here instead of producing a validation error, because the
            // checks below dereference it.
            candidate.ThrowIfNull(nameof(candidate));

            // Starts from an empty state and appends each field's errors, so every failing check
            // is reported together rather than only the first.
            return ValidationStateBuilder.Pure()
                .AppendErrors(candidate.Id.AutoRequireArgument().NotDefault().Errors)
                .AppendErrors(candidate.ModelName.AutoRequireArgument().NotNull().Errors)
                .AppendErrors(candidate.SerialNumber.AutoRequireArgument().NotNull().Errors);
        }
    }
}
