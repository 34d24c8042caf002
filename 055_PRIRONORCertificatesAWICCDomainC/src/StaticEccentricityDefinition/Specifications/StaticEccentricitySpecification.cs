using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Specifications
{
    /// <summary>
    /// Checks a static eccentricity test as the screen shows it (its validator runs it) by the rules its
    /// completion applies: the load against the conveyor's capacity and its weights, the MPE against the
    /// method selection's tolerance and MID, and each reading.
    /// </summary>
    public sealed class StaticEccentricitySpecification : ISpecification<StaticEccentricityCandidate>
    {
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IMethodSelectionReadModelRepository _methodSelectionRepository;
        private readonly IAwiccHighResolutionService _highResolutionService;
        private readonly ISpecificationFactory _specifications;
        private readonly IAWIIndicationService _indicationService;

        public StaticEccentricitySpecification(IDeviceSettingsService deviceSettingsService,
            IMethodSelectionReadModelRepository methodSelectionRepository, IAwiccHighResolutionService highResolutionService,
            ISpecificationFactory specifications, IAWIIndicationService indicationService)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
            _specifications = specifications ?? throw new ArgumentNullException(nameof(specifications));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(StaticEccentricityCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var methodSelection = _methodSelectionRepository.GetReadModelAsync().GetAwaiter().GetResult();
            var capacity = _deviceSettingsService.GetConveyorMaxCapacity(candidate.ConveyorNumber).GetAwaiter().GetResult();
            return StaticEccentricityTest.ValidateEntire(candidate, candidate.ConveyorNumber, capacity.GetValueOrDefault(),
                methodSelection.Services.MID, methodSelection.Tolerances.ToAwiccToleranceName(), _highResolutionService, _specifications, _indicationService);
        }
    }
}
