/*
 * Handles the command that confirms one indication value of a dynamic eccentricity test. It reads
 * the test's initial setup data, builds the test id from stage, article, lane and conveyor, loads
 * the test, confirms the value, recalculates results, saves the test and then dispatches audit
 * events. Every step after the setup-data read runs in a CSharpFunctionalExtensions Result chain,
 * so the first validation failure stops the rest and is returned to the caller.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.ConfirmIndication
{
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Repositories;
    using NorreRo.Common.Domain.Common.ValueObjects;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    public class ConfirmDynamicEccentricityIndicationCommandHandler
        : IRequestHandler<ConfirmDynamicEccentricityIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicEccentricityTestRepository _eccentricityTestRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IAWIIndicationService _indicationService;
        private readonly IDynamicEccentricityResultsService _dynamicEccentricityResultsService;
        private readonly IDynamicTestInitialSetupDataReadModelRepository _dynamicTestInitialSetupDataReadModelRepository;

        /// <summary>
        /// Every dependency is null-checked, so a missing registration fails when the handler is
        /// built rather than partway through a command.
        /// </summary>
        public ConfirmDynamicEccentricityIndicationCommandHandler(
            IDynamicEccentricityTestRepository eccentricityTestRepository,
            IAWIIndicationService indicationService,
            IDynamicTestInitialSetupDataReadModelRepository dynamicTestInitialSetupDataReadModelRepository,
            IDynamicEccentricityResultsService dynamicEccentricityResultsService,
            IDomainEventDispatcher domainEventDispatcher)
        {
            _eccentricityTestRepository = eccentricityTestRepository
                ?? throw new ArgumentNullException(nameof(eccentricityTestRepository));
            _indicationService = indicationService
                ?? throw new ArgumentNullException(nameof(indicationService));
            _domainEventDispatcher = domainEventDispatcher
                ?? throw new ArgumentNullException(nameof(domainEventDispatcher));

            _dynamicTestInitialSetupDataReadModelRepository = dynamicTestInitialSetupDataReadModelRepository
                   ?? throw new ArgumentNullException(nameof(dynamicTestInitialSetupDataReadModelRepository));

            _dynamicEccentricityResultsService = dynamicEccentricityResultsService
                    ?? throw new ArgumentNullException(nameof(dynamicEccentricityResultsService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            ConfirmDynamicEccentricityIndicationCommand request,
            System.Threading.CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a validation failure.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Uses the same stage, article, conveyor and lane as the test, scoped to the DECC test
            // name. It is read once before the chain because both ConfirmValue and
            // RecalculateResults take its AutomaticWeighingType.
            var initialTestData = await this._dynamicTestInitialSetupDataReadModelRepository.GetInitialSetupData(
                request.Stage,
                request.ArticleId,
                request.ConveyorNumber,
                request.LaneNumber,
                AwiccTestName.DECC.Name,
                cancellationToken).ConfigureAwait(false);

            // Bind stops at the first failure, so an invalid stage never reaches
            // CertificateTestId.Create and a failed GetAsync skips every later step. Each Check
            // runs a step that returns a Result and passes the same test on when it succeeds, so
            // confirm, recalculate and save act on one instance in that order. Tap runs
            // CreateAudit only after a successful save, and AsUnit drops the test.
            return await CertificateStage
                .Create(request.Stage)
                .Bind((stage) => CertificateTestId.Create(
                    stage,
                    request.ArticleId,
                    request.LaneNumber,
                    request.ConveyorNumber))
                .Bind((testId) => _eccentricityTestRepository.GetAsync(testId, cancellationToken)
                                              .Check((test) => test.ConfirmValue(
                                                                        request.IndicationId,
                                                                        request.Value,
                                                                        request.ConveyorNumber,
                                                                        _indicationService,
                                                                        request.Reason,
                                                                        initialTestData.AutomaticWeighingType))
                                              .Check((test) => test.RecalculateResults(_dynamicEccentricityResultsService, initialTestData.AutomaticWeighingType))
                                              .Check((test) => _eccentricityTestRepository.AddOrUpdateElementAsync(test, cancellationToken))
                                              .Tap((test) => CreateAudit(test)))
                .AsUnit()
                    .ConfigureAwait(false);
        }

        /// <summary>
        /// Sends only the indication-value audit events and removes each from the test after
        /// dispatch, so they are not sent again, while other event types stay on the test. ToList
        /// copies them first so removals in the loop do not alter the sequence being iterated.
        /// </summary>
        private void CreateAudit(DynamicEccentricityTest test)
        {
            var events = test.DomainEvents.OfType<DynamicEccentricityIndicationValueAuditCompleted>().ToList();

            foreach(var e in events)
            {
                _domainEventDispatcher.Dispatch(e);

                test.RemoveDomainEvent(e);
            }
        }
    }
}
