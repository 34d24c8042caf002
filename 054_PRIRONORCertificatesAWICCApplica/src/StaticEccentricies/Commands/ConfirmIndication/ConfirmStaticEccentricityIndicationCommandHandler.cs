/*
 * Confirms one indication value of a static eccentricity test, recalculates the test's results,
 * saves it, and then dispatches the indication audit events it raised. The command's stage, lane
 * and conveyor numbers are turned into a test id. The method selection is loaded for its
 * tolerances, and the test is loaded by that id. Each step yields a Result, so the first failure
 * stops the chain and is returned. Audit events are dispatched only after the save has succeeded.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Common.ValueObjects;

using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmIndication
{
    public class ConfirmStaticEccentricityIndicationCommandHandler : IRequestHandler<ConfirmStaticEccentricityIndicationCommand, Result<Unit, IValidationState>>
    {
        private IAWIIndicationService _indicationService;
        private IStaticEccentricityRepository _seccRepository;
        private IDomainEventDispatcher _domainEventDispatcher;
        private IStaticEccentricityCalculationService _calculationService;
        private IMethodSelectionRepository _methodSelectionRepository;

        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException at
        /// construction rather than failing later inside Handle.
        /// </summary>
        public ConfirmStaticEccentricityIndicationCommandHandler(IStaticEccentricityRepository seccRepository, IStaticEccentricityCalculationService calculationService, IAWIIndicationService indicationService, IDomainEventDispatcher domainEventDispatcher, IMethodSelectionRepository methodSelectionRepository)
        {
            _seccRepository = seccRepository ?? throw new ArgumentNullException(nameof(seccRepository));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(ConfirmStaticEccentricityIndicationCommand request, CancellationToken cancellationToken)
        {
            // The default of a class type is null, so this rejects only a missing command;
            // failures from building the stage or the test id come back as failed Results instead.
            if (request == default(ConfirmStaticEccentricityIndicationCommand))
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Bind runs the next step only when the previous Result succeeded. The test load is
            // nested inside the method selection Bind so that methodSelection stays in scope for
            // the tolerance step. Check keeps the test as the value while passing on a failure
            // from confirming or saving. AsUnit drops the test, so the caller sees only success or
            // the validation state.
            var result = await CertificateStage.Create(request.State.Stage)
                .Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber))
                .Bind(testId => _methodSelectionRepository.GetAsync(cancellationToken)
                    .Bind(methodSelection =>
                        _seccRepository.GetAsync(testId, cancellationToken)
                        .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                        .Check(test => test.ConfirmIndicationValue(request.IndicationId, request.Value, request.State.ConveyorNumber, _indicationService, request.Reason))
                        .Tap(test =>test.CalculateResults(_calculationService, methodSelection.TolerancesToApply.Value.ToAwiccTolerance()))
                        .Check(test => _seccRepository.AddOrUpdateElementAsync(test, cancellationToken, true)))
                    .Tap(test => CreateAudit(test)))
                .AsUnit()
                .ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Sends each StaticEccentricityIndicationValueAuditCompleted event the test holds to the
        /// dispatcher and removes it from the test, leaving other domain event types in place.
        /// </summary>
        private void CreateAudit(StaticEccentricityTest test)
        {
            // ToList takes a snapshot first, because RemoveDomainEvent changes the collection
            // being read.
            foreach (var indicationAuditCompleted in test.DomainEvents.OfType<StaticEccentricityIndicationValueAuditCompleted>().ToList())
            {
                _domainEventDispatcher.Dispatch(indicationAuditCompleted);
                test.RemoveDomainEvent(indicationAuditCompleted);
            }
        }
    }
}
