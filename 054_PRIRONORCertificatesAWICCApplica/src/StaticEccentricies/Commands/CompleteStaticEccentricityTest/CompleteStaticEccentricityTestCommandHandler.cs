/*
 * Completes a stored static eccentricity test from submitted measurement data. The submitted data
 * is mapped to a candidate, and device, method selection and conveyor capacity data are read
 * before the test is loaded. The test is found by stage, lane and conveyor, and its own Complete
 * method validates the candidate against that context. On success the test is saved and its domain
 * events are dispatched one by one. A failure at any step stops the chain and is returned as a
 * validation state.
 */
using NorreRo.Common.Domain.Extensions;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using Castle.Core.Internal;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.CompleteStaticEccentricityTest
{
    public class CompleteStaticEccentricityTestCommandHandler : IRequestHandler<CompleteStaticEccentricityTestCommand, Result<Unit, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _staticEccentricityTestRepository;
        private readonly ITypeMapper _typeMapper;
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// A specification factory that is handed to the aggregate's Complete call rather than used
        /// here.
        /// </summary>
        private readonly ISpecificationFactory _specifications;
        private readonly IAwiccHighResolutionService _highResolutionService;
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
        /// <summary>
        /// Sends the events raised on the aggregate, but only after it has been saved.
        /// </summary>
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IAWIIndicationService _indicationService;

        public CompleteStaticEccentricityTestCommandHandler(IStaticEccentricityRepository staticEccentricityRepository,
            ITypeMapper typeMapper,
            IDeviceSettingsService deviceSettingsService,
            ISpecificationFactory specifications,
            IAwiccHighResolutionService highResolutionService,
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
            IAWIIndicationService indicationService,
            IDomainEventDispatcher domainEventDispatcher)
        {
            _staticEccentricityTestRepository = staticEccentricityRepository ?? throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _specifications = specifications ?? throw new ArgumentNullException(nameof(specifications));
            _highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CompleteStaticEccentricityTestCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a validation failure.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Mapping runs before the identifier is validated, so a mapping exception escapes as
            // an exception, not as a validation state.
            var candidate = _typeMapper.Map<StaticEccentricityDto, StaticEccentricityCandidate>(request.StaticEccentricityTestDto);

            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            // Supplies the MID service and the tolerance name that Complete checks the candidate
            // against.
            var methodSelection = await _methodSelectionReadModelRepository.GetReadModelAsync(cancellationToken).ConfigureAwait(false);

            // The capacity is nullable. When no capacity is returned, GetValueOrDefault turns null
            // into 0m, and 0m is what Complete receives.
            decimal? conveyorMaxCapacity = await _deviceSettingsService.GetConveyorMaxCapacity(request.State.ConveyorNumber, cancellationToken).ConfigureAwait(false);

            // The identifier comes from request.State, not from the submitted data. The repository
            // lookup runs only if Create succeeds.
            return await ValidationStateBuilder.AsUnit(StaticTestId.Create(request.State.Stage, request.State.LaneNumber, request.State.ConveyorNumber)
                                                       .Bind(id => _staticEccentricityTestRepository.GetAsync(id, cancellationToken)
                                                           .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                                                           .Check(ecc => ecc.Complete(candidate, conveyorMaxCapacity.GetValueOrDefault(), methodSelection.Services.MID, methodSelection.Tolerances.ToAwiccToleranceName(),
                                                                    _highResolutionService, _specifications, _indicationService))
                                                           .Check(ecc => _staticEccentricityTestRepository.AddOrUpdateAndDispatchAsync(ecc, cancellationToken)
                                                                   .Tap(async _ =>
                                                                   {
                                                                       // Each event is awaited in turn, so events go out in
                                                                       // the order the aggregate raised them and the loop
                                                                       // can be cancelled between events.
                                                                       foreach (var de in ecc.DomainEvents)
                                                                           await _domainEventDispatcher.DispatchAsync(de, cancellationToken).ConfigureAwait(false);
                                                                   }))))
                                                   .ConfigureAwait(false);
        }
    }
}
