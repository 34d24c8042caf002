/*
 * Handles an audited change to a static-eccentricity indication. It derives a test id from the
 * request state and loads the aggregate for it. If one is found, it sets the value through an
 * audited rounding context. On success it tags audit events with the configured collect method,
 * then always hands the outcome to the repository to add or dispatch.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Common;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Extensions.AuditExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetAuditedIndication;

public sealed class SetAuditedIndicationCommandHandler(
    IStaticEccentricityRepository repository,
    IAwiccIndicationService indicationService,
    IStaticEccentricityCalculationService staticEccentricityCalculationService,
    IMethodSelectionReadModelRepository methodSelectionReadModelRepository
)
        : IRequestHandler<SetAuditedIndicationCommand, Result<Unit, IValidationState>>
{
        /// <summary>
        /// Each dependency is checked when the handler is constructed, so a missing registration
        /// fails at resolve time rather than inside Handle.
        /// </summary>
        private readonly IStaticEccentricityRepository _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        private readonly IAwiccIndicationService _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        private readonly IStaticEccentricityCalculationService _staticEccentricityCalculationService = staticEccentricityCalculationService ?? throw new ArgumentNullException(nameof(staticEccentricityCalculationService));
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        public Task<Result<Unit, IValidationState>> Handle(SetAuditedIndicationCommand request, CancellationToken cancellationToken)
        {
                // A null request throws instead of becoming a failed Result.
                if (request is null)
                {
                        throw new ArgumentNullException(nameof(request));
                }

                // Each Bind runs only if the previous step succeeded. An invalid state or failed
                // load returns its error without touching any aggregate.
                return request.State.ToTestId()
                        .Bind(testId => _repository.GetStaticEccentricityAsync(testId, cancellationToken))
                        .Bind(result => result.Match(ecc => ecc.SetIndicationValue(new AuditedRoundingValueChangeContext(request.Id, request.Value, request.RangeId, request.AuditReason, _indicationService, _staticEccentricityCalculationService, true))
                        .Tap(async () =>
                        {
                            var methods = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken)
                                .ConfigureAwait(false);

                            IndicationCollectMethod.Create(methods.IndicationCollectMethod)
                                .Tap(method => ecc.WithAuditEventsInStaticEccentricityContext(ecc.Id, method));
                        })
                        .Finally(result => _repository.TryAddStaticEccentricityOrDispatchEventsAsync(result, ecc, cancellationToken))
                        ,
                        () => Task.FromResult(ValidationStateBuilder.Zero())
                ));
        }
}
