/*
 * Holds the import configuration for a certificate: whether a balance is connected, whether
 * certificate values may be imported, which certificate to import from, and the secondary device
 * serial numbers. Create checks the device list, builds the aggregate, and then runs
 * UpdateConfiguration with defaults, so a new instance starts with the balance connected, import
 * allowed and no certificate chosen. Later changes go through UpdateConfiguration and
 * HandleDevicesChanged. Both return a validation Result and change state only when validation
 * succeeds. Certificate ids are checked by the injected validator, which the aggregate keeps for
 * every later update.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Import.Aggregates
{
    using System.Collections.Generic;
    using System.Linq;
    using BurCalCert.Domain.Abstractions;
    using BurCalCert.Domain.Devices.ValueObjects;
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using DDD.Core.Domain.Validation.Fluent;
    using MediatR;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using Shared.Repositories;
    using Shared.Types;
    using Candidates;
    using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

    public class ImportAggregate : BurCalCertAggregateRoot<CertificateId>
    {
        /// <summary>
        /// ValidateSecondaryDevices accepts only exactly this many ids, never fewer or more.
        /// </summary>
        private const int RequiredSecondaryDevicesCount = 2;

        private readonly ICertificateIdValidator _certificateIdValidator;

        /// <summary>
        /// Has no access modifier, so it is private. Instances come only from Create, after the
        /// device list has passed validation.
        /// </summary>
        ImportAggregate
        (
            IReadOnlyCollection<DeviceSerialNumber> secondaryDevices,
            ICertificateIdValidator certIdValidator
        )
        {
            _certificateIdValidator = certIdValidator.ThrowIfNull(nameof(certIdValidator));
			SecondaryDeviceIds = secondaryDevices.ThrowIfNull(nameof(secondaryDevices));
		}

        public bool HasCertificateToImport => ImportCertificateId != null;

        public bool IsBalanceConnected { get; private set; }

		public bool CanImportCertificateValues { get; private set; }

		public CertificateId ImportCertificateId { get; private set; }

        public IReadOnlyCollection<DeviceSerialNumber> SecondaryDeviceIds { get; private set; }


		public static Result<ImportAggregate, IValidationState> Create
        (
            CreateImportCandidate candidate, 
            ICertificateIdValidator certValidator
        )
        {
            // Check runs the default UpdateConfiguration on the new instance and turns its failure
            // into a failure of Create. The default uses a null certificate id, which validates as
            // success.
            return ValidateCreate(candidate)
                   .Map(x => new ImportAggregate(candidate.SecondaryDeviceIdsCandidate.Ids, certValidator))
                   .Check(import => import.UpdateConfiguration(CreateDefaultUpdateImportCandidate()));
        }
		
		public Result<Unit, IValidationState> UpdateConfiguration(UpdateImportConfigurationCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            // An invalid certificate id fails the whole update and leaves every property as it
            // was, even when CanImportCertificateValues is false.
            return TryCreateImportCertificateId(candidate.ImportCertificateId, _certificateIdValidator)
                   .Tap(certificateId =>
                   {
                       IsBalanceConnected = candidate.IsBalanceConnected;
                       CanImportCertificateValues = candidate.CanImportCertificateValues;
                       // A valid id is dropped when import is disabled. For example,
                       // CanImportCertificateValues false with id "X" leaves ImportCertificateId
                       // null.
                       ImportCertificateId = CanImportCertificateValues ? certificateId : null;
                   })
                   .AsUnit();
        }

        public Result<Unit, IValidationState> HandleDevicesChanged(SecondaryDevicesCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            return ValidateSecondaryDevices(candidate)
                   .Tap(_ =>
                   {
                       // SequenceEqual depends on order, so [A, B] replaced by [B, A] counts as a
                       // change and clears the chosen certificate. The same ids in the same order
                       // keep it.
                       if (!SecondaryDeviceIds.SequenceEqual(candidate.Ids))
                       {
                           ImportCertificateId = null;
                       }

                       SecondaryDeviceIds = candidate.Ids;
                   });
        }

        static Result<CertificateId, IValidationState> TryCreateImportCertificateId
        (
            string importCertificateId,
            ICertificateIdValidator certValidator
        )
        {
            // Pure(null) is a success carrying no id, so "no certificate chosen" is valid.
            // CertificateId.Create is used only for a non-null string.
            return importCertificateId == null
                   ? ValidationStateBuilder.Pure<CertificateId>(null)
                   : CertificateId.Create(importCertificateId, certValidator);
        }

        static Result<Unit, IValidationState> ValidateCreate(CreateImportCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            return ValidateSecondaryDevices(candidate.SecondaryDeviceIdsCandidate);
        }

        static Result<Unit, IValidationState> ValidateSecondaryDevices(SecondaryDevicesCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            // Starts from an empty validation state and appends whatever errors the rules produce.
            // The ?. makes a null list fail the count check as well as NotNull.
            return ValidationStateBuilder
                   .Pure()
                   .AppendErrors(candidate
                                 .Ids
                                 .AutoRequireArgument()
                                 .NotNull()
                                 .Must(ids => ids?.Count == RequiredSecondaryDevicesCount,
                                       ImportErrors.SecondaryDevicesAreMissing())
                                 .Errors);
        }

        static UpdateImportConfigurationCandidate CreateDefaultUpdateImportCandidate()
		{
			return new UpdateImportConfigurationCandidate
			{
                IsBalanceConnected = true,
                CanImportCertificateValues = true,
                ImportCertificateId = null
			};
		}
    }
}
