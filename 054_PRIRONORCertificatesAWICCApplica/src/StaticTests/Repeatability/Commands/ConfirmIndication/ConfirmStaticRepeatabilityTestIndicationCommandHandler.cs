/*
 * Confirms a user-supplied indication value on a static repeatability test and records its audit.
 * Handle builds the test id from the request's stage, lane, conveyor and range number and loads
 * the test. The aggregate then confirms the value using the indication and calculation services,
 * and the test is saved. Only after the save are the audit events the aggregate raised passed to
 * the dispatcher. A failure at any step ends the chain as a failed Result, so no later step runs.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication
{
    /// <summary>
    /// Handler para confirmar un valor de indicación especificado por el usuario
    /// </summary>
    public class ConfirmStaticRepeatabilityTestIndicationCommandHandler : IRequestHandler<ConfirmStaticRepeatabilityTestIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IAWIIndicationService _indicationService;
        private readonly IStaticRepeatabilityRepository _testRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IStaticRepeatabilityCalculationsService _calculationsService;

        public ConfirmStaticRepeatabilityTestIndicationCommandHandler(IStaticRepeatabilityRepository testRepository, IAWIIndicationService indicationService, IDomainEventDispatcher domainEventDispatcher, IStaticRepeatabilityCalculationsService calculationsService)
        {
            _testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _calculationsService = calculationsService ?? throw new ArgumentNullException(nameof(calculationsService));
        }

        /// <summary>
        /// Throws only for a null request; every domain problem comes back as a failed
        /// Result&lt;Unit, IValidationState&gt; instead of an exception.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(ConfirmStaticRepeatabilityTestIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Each Bind or Check runs only if the step before it succeeded. Check keeps the loaded
            // test as the value but passes on the check's failure, so a rejected confirmation is
            // never saved and a failed save dispatches no audit. A missing test becomes a failure
            // carrying ValidationStateBuilder.Zero().Error. AsUnit drops the test from a
            // successful result.
            return await 
                CertificateStage.Create(request.State.Stage)
                .Bind(stage => StaticRepeatabilityTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber, request.RangeNo))
                .Bind(testId => _testRepository.GetAsync(testId, cancellationToken)
                    .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                    .Check(test => test.ConfirmIndicationValue(request.IndicationId, request.Value, request.State.ConveyorNumber, _indicationService, request.Reason, _calculationsService))
                    .Check(test => _testRepository.AddOrUpdateElementAsync(test, cancellationToken, true))
                    .Tap(test => CreateAudit(test)))
                .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Dispatches each audit event the aggregate raised and then detaches it from the test, so
        /// a later pass over this test does not find it again; domain events of other types stay on
        /// the test.
        /// </summary>
        private void CreateAudit(StaticRepeatabilityTest test)
        {
            // ToList takes a copy so the loop can remove events from test.DomainEvents without
            // enumerating the collection it is changing.
            var auditEvents = test.DomainEvents
                .OfType<StaticRepeatabilityIndicationValueAuditCompleted>()
                .ToList();

            foreach (var @event in auditEvents)
            {
                _domainEventDispatcher.Dispatch(@event);
                test.RemoveDomainEvent(@event);
            }
        }
    }
}
