using System;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Specifications
{
    /// <summary>
    /// Checks a whole method selection as shown on the screen, on the stored selection's device,
    /// as it is checked when completed; the method selection validator runs it.
    /// </summary>
    public sealed class MethodSelectionSpecification : ISpecification<MethodSelectionCandidate>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly IAwiccToleranceService _toleranceService;
        private readonly IDeviceSettingsService _deviceSettingsService;

        public MethodSelectionSpecification(IMethodSelectionRepository methodSelectionRepository,
            IAwiccToleranceService toleranceService, IDeviceSettingsService deviceSettingsService)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _toleranceService = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(MethodSelectionCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var deviceSettings = _deviceSettingsService.GetDeviceSettings(CancellationToken.None).GetAwaiter().GetResult();
            return _methodSelectionRepository.GetAsync(CancellationToken.None).GetAwaiter().GetResult()
                .Bind(methods => MethodSelectionEssence.Create(candidate, methods.DeviceDescriptor))
                .Bind(essence => MethodSelection.Create(essence, _toleranceService, deviceSettings))
                .AsUnit();
        }
    }
}
