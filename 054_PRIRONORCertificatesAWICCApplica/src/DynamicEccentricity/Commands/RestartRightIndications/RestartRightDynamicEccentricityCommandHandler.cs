/*
 * Handles the command that restarts the right indications of a dynamic eccentricity test. It first
 * loads the initial setup read model for the request's stage, article, conveyor and lane under the
 * DECC test name and maps it to a setup candidate. It then validates the stage and builds the test
 * id, loads the stored test, and copies that test's repetition count and tolerances onto the
 * candidate. The test is asked to RestartRightIndications, saved, and finally its reset events are
 * dispatched. A failing step stops the chain, and its validation state becomes the result.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using NorreRo.Common.Domain.Common.ValueObjects;

using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.RestartRightIndications
{
    public class RestartRightDynamicEccentricityCommandHandler : IRequestHandler<RestartRightDynamicEccentricityCommand, Result<Unit, IValidationState>>
    {
        private IDeviceSettingsService _deviceSettingsService;
        private IAWIIndicationService _dynamicReproducibilityIndicationService;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private readonly IDynamicEccentricityResultsService _dynamicEccentricityResultsService;
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Every dependency is required, so a null argument throws ArgumentNullException at
        /// construction rather than failing later inside Handle.
        /// </summary>
        public RestartRightDynamicEccentricityCommandHandler(
            IDeviceSettingsService deviceSettingsService,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDomainEventDispatcher domainEventDispatcher,
            IDynamicEccentricityResultsService dynamicEccentricityResultsService,
            IDynamicEccentricityTestRepository dynamicEccentricityTestRepository,
            ITypeMapper typeMapper,
            IAWIIndicationService dynamicReproducibilityIndicationService)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicReproducibilityIndicationService = dynamicReproducibilityIndicationService ?? throw new ArgumentNullException(nameof(dynamicReproducibilityIndicationService));
            _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
            _dynamicEccentricityResultsService = dynamicEccentricityResultsService ?? throw new ArgumentNullException(nameof(dynamicEccentricityResultsService));
        }

        /// <summary>
        /// A null request throws; otherwise the result is a success Unit once the test has been
        /// restarted and saved, or the first step's failure.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(RestartRightDynamicEccentricityCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // The read model is fetched before the stage is validated, so this lookup runs even
            // for a request whose stage CertificateStage.Create will reject.
            var initialSetupData =
                await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(request.Stage, request.ArticleId,
                    request.ConveyorNumber, request.LaneNumber, AwiccTestName.DECC.Name, cancellationToken).ConfigureAwait(false);
            // Mapping gives the candidate its starting values from the read model; the conveyor
            // number is then set from the request, so it replaces whatever the mapping supplied.
            var setupCandidate = _mapper.Map<DynamicTestInitialSetupDataReadModel,DynamicEccentricityTestSetupCandidate>(initialSetupData);
            setupCandidate.ConveyorNumber = request.ConveyorNumber;
            // Bind runs each step only on success and passes the first failure through unchanged;
            // Check keeps the loaded test as the value when its step succeeds and otherwise turns
            // the chain into that step's failure, so the save happens only after a successful
            // restart and events are dispatched only after a successful save.
            return await CertificateStage.Create(request.Stage)
                .Bind(async stage => await CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                    .Bind(async testId => await _dynamicEccentricityTestRepository.GetAsync(testId, cancellationToken)
                        .Tap(test => 
                        {
                            // The stored test's repetition count, tolerance and standard deviation
                            // tolerance replace the mapped values, so the restart keeps the limits
                            // the test was already set up with rather than those from the read
                            // model.
                            setupCandidate.NumberOfRepeatingWeighings = test.Setup.NumberOfRepeatingWeighings;
                            setupCandidate.Tolerance = test.Setup.Tolerance;
                            setupCandidate.StandardDeviationTolerance = test.Setup.StandardDeviationTolerance;
                        })
                        .Check((test) =>
                            test.RestartRightIndications(setupCandidate,
                                request.ConveyorNumber, _dynamicReproducibilityIndicationService, _dynamicEccentricityResultsService, request.Reason))
                        .Check(test => _dynamicEccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken: cancellationToken))
                        .Tap(test => CreateAudit(test))))
                .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Dispatches only the indication-reset events the test has raised and removes each from
        /// the test once dispatched, so a later call on the same instance would not dispatch it
        /// again.
        /// </summary>
        private void CreateAudit(DynamicEccentricityTest test)
        {
            // ToList takes a snapshot, so removing events inside the loop does not change the
            // sequence being enumerated.
            var events = test.DomainEvents.OfType<DynamicEccentricityIndicationsResetEvent>().ToList();
            foreach (var domainEvent in events)
            {
                _domainEventDispatcher.Dispatch(domainEvent);
                test.RemoveDomainEvent(domainEvent);
            }
        }
    }
}
