/*
 * Validates a condition candidate against facts drawn from the stored certificate and the device
 * settings. The certificate is loaded first, and if that load fails its failure is returned
 * unchanged. Otherwise the device settings are read, and Condition.Validate receives the candidate
 * plus four derived facts. Both asynchronous calls are blocked on synchronously.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Specifications
{
    /// <inheritdoc />
    public class ConditionsSpecification : ISpecification<ConditionCandidate>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly IDeviceSettingsService _deviceSettingsService;
        
        public ConditionsSpecification(
            IDeviceSettingsService deviceSettingsService,
            ICertificateRepository certificateRepository)
        {
            _deviceSettingsService = deviceSettingsService
                                     ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _certificateRepository = certificateRepository;
        }

        /// <inheritdoc />
        public Result<Unit, IValidationState> IsSatisfiedBy(ConditionCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            // The asynchronous load is waited on synchronously and cannot be cancelled, so this
            // call holds the thread until the repository returns.
            var certificateResult = _certificateRepository.GetAsync(System.Threading.CancellationToken.None).GetAwaiter().GetResult();
      
            // A failed load ends validation here as a Unit failure, and the device settings are
            // never read.
            if(certificateResult.IsFailure)
                return certificateResult.AsUnit();

            var deviceSetting = _deviceSettingsService.GetDeviceSettings().GetAwaiter().GetResult();
            
            // The device counts as a checkweigher only when its type string equals the
            // Checkweigher entry's Name, and the stage check is true only at the Final stage.
            var validationResult = Condition.Validate(
                candidate,
                deviceSetting.AutomaticDeviceType == AutomaticWeighingType.Checkweigher.Name,
                deviceSetting.IsBidirectional,
                certificateResult.Value.Stages.Current == CertificateStage.Final,
                deviceSetting.ConfiguredSpeedNotInSpeedUnits
            );

            return validationResult;
        }
    }
}
