/*
 * Resets the indications of a stored dynamic repeatability test and saves it. Handle reads the
 * DREP initial setup data for the test's stage, article, conveyor and lane, and maps it into a
 * setup candidate. It then loads the test aggregate, copies the aggregate's stored MPE limits into
 * that candidate, and asks the aggregate to recreate its indications using the configured belt
 * speed and automatic weighing type. After a successful save, CreateAudit dispatches the reset
 * events the aggregate raised and removes them from it. Each step returns a Result, so the first
 * failure skips the rest and comes back as the validation state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ResetDynamicRepeatabilityTest
{
    public class ResetDynamicRepeatabilityTestCommandHandler : IRequestHandler<ResetDynamicRepeatabilityTestCommand, Result<Unit, IValidationState>>
    {
        #region Atributos

        private IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Handed to RecreateIndications together with the calculations service; this handler does
        /// not call either of them directly.
        /// </summary>
        private IAWIIndicationService _dynamicReproducibilityIndicationService;
        /// <summary>
        /// Receives the reset events in CreateAudit.
        /// </summary>
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityRepository;
        /// <summary>
        /// Source of the setup data whose automatic weighing type and configured belt speed drive
        /// the recreate step.
        /// </summary>
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;
        private readonly IDynamicRepeatabilityCalculationsService _dynamicRepeatabilityCalculationsService;
        /// <summary>
        /// Turns the setup read model into the DynamicRepeatabilityTestSetupCandidate.
        /// </summary>
        private readonly ITypeMapper _mapper;
        #endregion

        #region Constructores

        /// <summary>
        /// Every dependency is required, so a null one throws ArgumentNullException here rather
        /// than failing later inside Handle.
        /// </summary>
        public ResetDynamicRepeatabilityTestCommandHandler(
            IDeviceSettingsService deviceSettingsService,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDomainEventDispatcher domainEventDispatcher,
            IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService,
            IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository,
            ITypeMapper typeMapper,
            IAWIIndicationService dynamicReproducibilityIndicationService)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicReproducibilityIndicationService = dynamicReproducibilityIndicationService ?? throw new ArgumentNullException(nameof(dynamicReproducibilityIndicationService));
            _dynamicRepeatabilityRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
            _dynamicRepeatabilityCalculationsService = dynamicRepeatabilityCalculationsService ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityCalculationsService));
        }

        #endregion

        #region Manejadores

        /// <summary>
        /// Handles the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="ArgumentNullException">request</exception>
        public async Task<Result<Unit, IValidationState>> Handle(
            ResetDynamicRepeatabilityTestCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of being returned as a failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var settings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // The lookup uses the stage's Name together with the article, conveyor, lane and the
            // DREP test name.
            var initialData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(request.TestId.Stage.Name, request.TestId.ArticleId, request.TestId.ConveyorNumber, request.TestId.LaneNumber, AwiccTestName.DREP.Name, cancellationToken).ConfigureAwait(false);

            // The candidate is mapped before the test is loaded, and its MPE fields are filled in
            // from the stored test further down.
            var setupCandidate = _mapper.Map<DynamicTestInitialSetupDataReadModel, DynamicRepeatabilityTestSetupCandidate>(initialData);
            // The request's conveyor and repetition count overwrite whatever the mapping produced,
            // so the recreated indications follow the command rather than the read model.
            setupCandidate.ConveyorNumber = request.TestId.ConveyorNumber;
            setupCandidate.NumberOfRepeatingWeighings = request.NumberOfRepeatedWeighings;
            

            // A failed load skips every later step, including the save and the audit.
            return await _dynamicRepeatabilityRepository.GetAsync(request.TestId, cancellationToken).Tap(test => 
            {
                // This keeps the stored test's MPE limits, so a reset changes the indications and
                // the repetition count but not the error limits. It runs before Bind, so the
                // candidate is complete when RecreateIndications reads it.
                setupCandidate.MPESystematicError = test.Setup.MPESystematicError;
                setupCandidate.MPEStandardDeviation = test.Setup.MPEStandardDeviation;
                setupCandidate.MIDMPE = test.Setup.MIDMPE;
            })                
                 .Bind(test => AutomaticWeighingType.Create(initialData.AutomaticWeighingType)
                      .Check(automaticWeighingType => test.RecreateIndications(setupCandidate, request.TestId.ConveyorNumber, automaticWeighingType, 
                          initialData.ConfiguredBeltSpeed, _dynamicReproducibilityIndicationService, 
                          _dynamicRepeatabilityCalculationsService, request.AuditReason)
                      .Check(_ => _dynamicRepeatabilityRepository.AddOrUpdateElementAsync(test, cancellationToken, updateStorage: true))
                      .Tap(() =>
                      {
                          // Reached only when RecreateIndications and the save both succeed,
                          // because the save and this Tap hang off the recreate result inside the
                          // Check, so events go out only after persistence. AsUnit then discards
                          // the weighing type value.
                          CreateAudit(test);
                      })))
                 .AsUnit()
                    .ConfigureAwait(false);                

        }

        /// <summary>
        /// Publishes only the DynamicRepeatabilityIndicationsResetEvent instances, and any other
        /// domain events stay on the aggregate.
        /// </summary>
        private void CreateAudit(DynamicRepeatabilityTest test)
        {                
            // ToList takes a copy first because the loop removes events from the same collection
            // it reads.
            var resetEvents = test.DomainEvents.OfType<DynamicRepeatabilityIndicationsResetEvent>().ToList();
            foreach (var evt in resetEvents)
            {
                _domainEventDispatcher.Dispatch(evt);
                // Removing each event after it is dispatched means a later call on the same
                // aggregate instance will not dispatch it again.
                test.RemoveDomainEvent(evt);
            }
        }
        #endregion
    }
}
