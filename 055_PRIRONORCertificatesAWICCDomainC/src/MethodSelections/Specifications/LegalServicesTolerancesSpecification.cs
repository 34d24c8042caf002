using System;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Specifications
{
    /// <summary>
    /// Checks the legal services, the tolerances to apply and the MID chosen on the method
    /// selection screen together, as the method selection checks them when it is completed; the
    /// legal services tolerances validator runs it.
    /// </summary>
    public sealed class LegalServicesTolerancesSpecification : ISpecification<LegalServicesTolerancesSpecificationCandidate>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly IAwiccToleranceService _toleranceService;
        private readonly IDeviceSettingsService _deviceSettingsService;

        public LegalServicesTolerancesSpecification(IMethodSelectionRepository methodSelectionRepository,
            IAwiccToleranceService toleranceService, IDeviceSettingsService deviceSettingsService)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _toleranceService = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(LegalServicesTolerancesSpecificationCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var legalServices = LegalServicesEssence.Create(candidate.LegalServices);
            var deviceSettings = _deviceSettingsService.GetDeviceSettings(CancellationToken.None).GetAwaiter().GetResult();
            return _methodSelectionRepository.GetAsync(CancellationToken.None).GetAwaiter().GetResult()
                .Bind(methods => LegalServices.Create(legalServices).Combine(
                    TolerancesToApply.Create(
                        TolerancesToApplyEssence.Create(candidate.TolerancesToApply, legalServices.LegalVerification,
                            legalServices.LegalCertification, methods.DeviceDescriptor, candidate.MID),
                        legalServices, candidate.MID, _toleranceService, deviceSettings),
                    (_, _) => Unit.Value));
        }
    }
}
