/*
 * Handles the command that confirms one indication value of a dynamic repeatability test. It reads
 * the test's initial setup data, builds the test identifier, loads the test aggregate and confirms
 * the value. It then recomputes results with the configured weighing type and belt speed, stores
 * the test, and only after that dispatches the audit events the aggregate raised. Every step after
 * the setup-data lookup is chained on a Result, so the first failure stops the rest and comes back
 * to the caller as its validation state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ConfirmDynamicRepeatabilityIndication {
    public class
        ConfirmDynamicRepeatabilityIndicationCommandHandler : IRequestHandler<
            ConfirmDynamicRepeatabilityIndicationCommand, Result<Unit, IValidationState>> {
        private readonly IDynamicRepeatabilityTestRepository _repeatabilityTestRepository;
        private readonly IAWIIndicationService _indicationService;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IDynamicRepeatabilityCalculationsService _dynamicRepeatabilityCalculationsService;
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;

        public ConfirmDynamicRepeatabilityIndicationCommandHandler(
            IDynamicRepeatabilityTestRepository repeatabilityTestRepository, IAWIIndicationService indicationService,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDynamicRepeatabilityCalculationsService dynamicRepeatabilityCalculationsService,
            IDomainEventDispatcher domainEventDispatcher) {
            // A missing dependency fails here at construction, so Handle never has to check these
            // fields again.
            _repeatabilityTestRepository = repeatabilityTestRepository ?? throw new ArgumentNullException(nameof(repeatabilityTestRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _dynamicTestInitialSetupDataReadModelRepository =
                dynamicTestInitialSetupDataReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));
            _dynamicRepeatabilityCalculationsService =
                dynamicRepeatabilityCalculationsService        ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityCalculationsService));
        }

        /// <summary>
        /// A null request throws instead of returning a failed Result; every problem reached inside
        /// the chain comes back as a failed Result.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(ConfirmDynamicRepeatabilityIndicationCommand request,
                                                                 CancellationToken cancellationToken) {
            if (request == null) {
                throw new ArgumentNullException(nameof(request));
            }

            // The read model is looked up with the raw stage value and the DREP test name before
            // the stage is validated below. Its weighing type and belt speed feed the
            // recalculation step.
            var initialSetupData = await _dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(request.CertificateTestId.Stage,
                  request.CertificateTestId.ArticleId,
                  request.CertificateTestId.ConveyorNumber,
                  request.CertificateTestId.LaneNumber,
                  AwiccTestName.DREP.Name, cancellationToken).ConfigureAwait(false);

            var initialTestData = initialSetupData;

            // Bind moves on only after a success. Each Check runs a step that returns a Result
            // and, if it succeeds, keeps the current value, so the same test is confirmed, then
            // recalculated, then saved. The order matters: the recalculation runs on the test as
            // the confirmation left it, and the save stores both changes. Tap runs only once the
            // save has succeeded, so audit events are never dispatched for a change that was not
            // stored. AsUnit drops the carried value.
            var result = await CertificateStage.Create(request.CertificateTestId.Stage)
                                               .Bind(stage => CertificateTestId.Create(stage, request.CertificateTestId.ArticleId,
                                                                                       request.CertificateTestId.LaneNumber,
                                                                                       request.CertificateTestId.ConveyorNumber))
                                               .Bind(testId => _repeatabilityTestRepository.GetAsync(testId, cancellationToken))
                                               .Bind(test => AutomaticWeighingType.Create(initialTestData.AutomaticWeighingType)
                                                                                  .Check(automaticWeighingType =>
                                                                                             test.ConfirmValue(request.IndicationId, request.Value,
                                                                                                               request.CertificateTestId.ConveyorNumber,
                                                                                                               _indicationService,
                                                                                                               request.Reason))
                                                                                  .Check(automaticWeighingType =>
                                                                                             test.RecalculateResults(_dynamicRepeatabilityCalculationsService,
                                                                                                                     automaticWeighingType,
                                                                                                                     initialTestData.ConfiguredBeltSpeed))
                                                                                  .Check(automaticWeighingType =>
                                                                                             _repeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken))
                                                                                  .Tap(() => { CreateAudit(test); }))
                                               .AsUnit()
                                               .ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Hands the aggregate's pending indication-value audit events to the dispatcher and
        /// removes each one from the aggregate, so a later dispatch on the same instance does not
        /// send it again. Domain events of other types stay on the test.
        /// </summary>
        private void CreateAudit(DynamicRepeatabilityTest test) {
            // ToList takes a snapshot, so removing events from the aggregate inside the loop does
            // not change the sequence being enumerated.
            foreach (var theEvent in test.DomainEvents.OfType<DynamicRepeatabilityIndicationValueAuditCompleted>()
                                         .ToList()) {
                _domainEventDispatcher.Dispatch(theEvent);
                test.RemoveDomainEvent(theEvent);
            }
        }
    }
}
