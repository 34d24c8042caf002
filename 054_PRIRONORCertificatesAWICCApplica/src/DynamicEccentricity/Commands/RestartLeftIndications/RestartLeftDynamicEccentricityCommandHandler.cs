/*
 * Restarts the left-side indications of an existing dynamic eccentricity test and records an audit
 * of the reset. It builds the same setup candidate as the other handlers from device settings and
 * the initial setup read model. It then loads the test by its stage-based id and fills the
 * candidate's weighing count and tolerances from the test's own setup. Next it asks the test to
 * restart its left indications with the request's reason, then stores the test. Only after a
 * successful store are the reset events dispatched and removed from the test.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.RestartLeftIndications
{
    /// <summary>
    /// MediatR handler returning Unit on success or the accumulated validation state on failure.
    /// </summary>
    public class RestartLeftDynamicEccentricityCommandHandler : IRequestHandler<RestartLeftDynamicEccentricityCommand, Result<Unit, IValidationState>>
    {
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IAWIIndicationService _dynamicReproducibilityIndicationService;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private readonly IDynamicEccentricityResultsService _dynamicEccentricityResultsService;
        /// <summary>
        /// Turns the setup read model into a DynamicEccentricityTestSetupCandidate inside Handle.
        /// </summary>
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException when the
        /// handler is constructed.
        /// </summary>
        public RestartLeftDynamicEccentricityCommandHandler(IDeviceSettingsService deviceSettingsService,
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
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ??
                                                              throw new ArgumentNullException(
                                                                  nameof(dynamicTestInitialSetupDataReadModelRepository));
            _dynamicEccentricityResultsService = dynamicEccentricityResultsService ??
                                                 throw new ArgumentNullException(
                                                     nameof(dynamicEccentricityResultsService));
        }

        /// <summary>
        /// The order inside the chain matters: restart, then store, then audit. Each step runs only
        /// if the previous one succeeded.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(RestartLeftDynamicEccentricityCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a validation state.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            //obtengo la configuracion del equipo
            await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            //obtengo la informacion inicial para poder hacer la crusta
            var setupInfo = await _dynamicTestInitialSetupDataReadModelRepository
                .GetInitialSetupData(request.Stage, 
                    request.ArticleId, 
                    request.ConveyorNumber,
                    request.LaneNumber,
                    AwiccTestName.DECC.Name,
                    cancellationToken).ConfigureAwait(false);

            //mapeo la información para crustear la forma en que se va a crear la prueba
            var setupCandidate = _mapper.Map<DynamicTestInitialSetupDataReadModel, DynamicEccentricityTestSetupCandidate>(setupInfo);
            // The conveyor from the request overrides the mapped value, matching the test id built
            // below.
            setupCandidate.ConveyorNumber = request.ConveyorNumber;

            //creo las indicaciones de izquierda
            return await ValidationStateBuilder.AsUnit(CertificateStage.Create(request.Stage)
                .Bind(stage => CertificateTestId.Create(stage, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                    .Bind(testId => _dynamicEccentricityTestRepository.GetAsync(testId, cancellationToken)
                        .Tap(test =>
                        {
                            // Unlike the number-of-weighings reset, the count comes from the
                            // stored test, so a restart keeps the test's current number of
                            // weighings.
                            setupCandidate.NumberOfRepeatingWeighings = test.Setup.NumberOfRepeatingWeighings;
                            // Tolerances also come from the stored setup rather than the read
                            // model.
                            setupCandidate.Tolerance = test.Setup.Tolerance;
                            setupCandidate.StandardDeviationTolerance = test.Setup.StandardDeviationTolerance;
                        })
                        .Check(test => test.RestartLeftIndications(setupCandidate, 
                            request.ConveyorNumber,
                            _dynamicReproducibilityIndicationService, 
                            _dynamicEccentricityResultsService,
                            request.Reason))
                        .Check(test => _dynamicEccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true))
                        .Tap(test =>
                        {
                            // Reached only after RestartLeftIndications and the store both
                            // succeed, so no reset event is dispatched for a restart that was
                            // refused or not stored.
                            CreateAudit(test);
                        }))))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Dispatches only DynamicEccentricityIndicationsResetEvent instances; any other domain
        /// events stay on the test.
        /// </summary>
        private void CreateAudit(DynamicEccentricityTest test)
        {
            // ToList copies the matching events first, so removing them inside the loop does not
            // alter the sequence being enumerated.
            foreach (DynamicEccentricityIndicationsResetEvent eventDomain in test.DomainEvents
                .OfType<DynamicEccentricityIndicationsResetEvent>().ToList())
            {
                // Each event is dispatched before it is removed, so an event that is removed has
                // already been sent.
                _domainEventDispatcher.Dispatch(eventDomain);
                // Removing the event after dispatch means a second CreateAudit call on the same
                // instance would not send it again.
                test.RemoveDomainEvent(eventDomain);
            }
        }
    }
}
