/*
 * Checks MID options candidates against the device's current settings. The settings are loaded on
 * every call. The candidate is then validated by the MIDOptions aggregate against the device's
 * maximum capacity and mass unit of measure. A successful check is reduced to Unit.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.Specifications
{
    using System;
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
    using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValidationErrors;
    using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
    using PRIRONOR.Certificates.DDD.Core.Application;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    public class MIDOptionsSpecification : ISpecification<MIDOptionsCandidate>
    {
        private readonly ISpecificationFactory _specificationFactory;
        private readonly IDeviceSettingsService _deviceSettings;

        public MIDOptionsSpecification(INAWIIndicationService nAWIIndicationService, ISpecificationFactory specificationFactory, IDeviceSettingsService deviceSettings)
        {
            // Both dependencies must be given, so a null one fails construction and not later,
            // during validation.
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            _deviceSettings = deviceSettings ?? throw new ArgumentNullException(nameof(deviceSettings));
        }
        /// <summary>
        /// A null candidate throws instead of becoming a validation failure. The device settings
        /// are waited on synchronously through GetAwaiter().GetResult(), so the caller is held
        /// until they arrive.
        /// </summary>
        public CSharpFunctionalExtensions.Result<Unit, IValidationState> IsSatisfiedBy(MIDOptionsCandidate candidate) =>
             ValidationStateBuilder
            .Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
             .Map(_ => _deviceSettings.GetDeviceSettings().GetAwaiter().GetResult())
             .Check(devSettings => Aggregates.MIDOptions.Validate(candidate, devSettings.MaxCapacity, devSettings.MassUnitOfMeasure))
            .AsUnit();
    }
}
