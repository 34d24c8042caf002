/*
 * Records an audited indication value on a static repeatability test and publishes the domain
 * events that follow. The handler builds the test id from the progress state and range number and
 * loads the aggregate. The aggregate then sets the indication using the indication and calculation
 * services and the audit reason. Next, audit events tied to the configured indication collect
 * method are attached, the aggregate is saved, and three event types are dispatched. A failure in
 * building the id, loading, setting the value or saving returns its validation state and skips
 * every later step.
 */
using AutoMapper;
using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Common;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using CSharpFunctionalExtensions;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetAuditedIndication
{
    public class SetStaticRepeatabilityAuditedIndicationCommandHandler
        : IRequestHandler<SetStaticRepeatabilityAuditedIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IStaticRepeatabilityRepository _repository;
        private readonly IAwiccIndicationService _indicationService;
        private readonly IStaticRepeatabilityCalculationsService _staticRepeatabilityCalculationService;
        /// <summary>
        /// Read inside the chain to get the indication collect method, which is passed along with
        /// the aggregate id when audit events are attached.
        /// </summary>
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public SetStaticRepeatabilityAuditedIndicationCommandHandler(
            IStaticRepeatabilityRepository repository,
            IAwiccIndicationService indicationService,
            IStaticRepeatabilityCalculationsService staticRepeatabilityCalculationService,
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
            IDomainEventDispatcher domainEventDispatcher)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _staticRepeatabilityCalculationService = staticRepeatabilityCalculationService ?? throw new ArgumentNullException(nameof(staticRepeatabilityCalculationService));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        /// <summary>
        /// Events are dispatched only after AddOrUpdateElementAsync succeeds, in a fixed order:
        /// values changed, then audit completed, then indication confirmed. A failed save leaves
        /// the result failed, and no events are dispatched.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(SetStaticRepeatabilityAuditedIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // A test that cannot be found comes back as null and becomes the
            // ValidationStateBuilder.Zero error before the aggregate is touched.
            return
                request.State.ToStaticRepeatabilityTestId(request.RangeNo)
                    .Bind(testId => _repository.GetAsync(testId, cancellationToken))
                    .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                    .Bind(rep =>
                        rep.SetIndicationValue(request.Id, request.Value, request.RangeId, _indicationService, _staticRepeatabilityCalculationService, request.AuditReason)
                            .Tap(async _ =>
                            {
                                // Runs only after SetIndicationValue has succeeded, and before the
                                // save and the dispatch.
                                var methods = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false);
                                // If the stored method value cannot be turned into an
                                // IndicationCollectMethod, no audit events are attached. The chain
                                // still goes on to save and dispatch, because this Tap does not
                                // change the result.
                                PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects.IndicationCollectMethod
                                    .Create(methods.IndicationCollectMethod)
                                    .Tap(method => rep.WithAuditEventsInStaticRepeatabilityContext(rep.Id, method));
                            })
                            .Check(_ => _repository.AddOrUpdateElementAsync(rep, cancellationToken, true))
                            .Tap(_ => rep.DispatchDomainEvents<StaticRepeatabilityIndicationValuesChanged>(_domainEventDispatcher))
                            .Tap(_ => rep.DispatchDomainEvents<StaticRepeatabilityIndicationValueAuditCompleted>(_domainEventDispatcher))
                            .Tap(_ => rep.DispatchDomainEvents<IndicationConfirmed>(_domainEventDispatcher))
                    );
        }
    }
}
