/*
 * Handles the set-indication command by turning the request state into a test id, loading the
 * static eccentricity aggregate for it, applying the new value, and then saving the aggregate or
 * dispatching its events. The steps are chained with Bind from CSharpFunctionalExtensions, so a
 * failure when resolving the id or loading the aggregate skips every later step and becomes the
 * reply. The repository is used twice per request: once to load and once to save. The save call
 * gets the same aggregate instance that was loaded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Services.Common;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;

using static CSharpFunctionalExtensions.AsyncResultExtensionsBothOperands;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetIndication
{
    public sealed class SetStaticEccentricityIndicationCommandHandler : IRequestHandler<SetStaticEccentricityIndicationCommand, Result<Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>>
    {
        private readonly IStaticEccentricityRepository _repository;
        private readonly IAwiccIndicationService _indicationService;
        private readonly IStaticEccentricityCalculationService _staticEccentricityCalculationsService;

        /// <summary>
        /// Every dependency is required. A null one fails construction with an
        /// ArgumentNullException that names the parameter.
        /// </summary>
        public SetStaticEccentricityIndicationCommandHandler(IStaticEccentricityRepository repository,
            IAwiccIndicationService indicationService,
            IStaticEccentricityCalculationService staticEccentricityCalculationService)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _staticEccentricityCalculationsService = staticEccentricityCalculationService ?? throw new ArgumentNullException(nameof(staticEccentricityCalculationService));
        }

        /// <summary>
        /// The method is not async, so a null request throws at once instead of producing a faulted
        /// task. Everything after that check is one pipeline built from the async Result
        /// extensions.
        /// </summary>
        public Task<Result<Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>> Handle(SetStaticEccentricityIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Only the State picks which test is loaded. The request's Id, Value and RangeId go
            // into the change context.
            return request
                .State
                .ToTestId()
                .Bind(testId => _repository.GetStaticEccentricityAsync(testId, cancellationToken))
                .Bind(result =>
                {
                    // The aggregate applies and recalculates the value with the services in the
                    // context; Finally runs on success and failure alike, and the save-or-dispatch
                    // result becomes the reply. A missing test returns the empty validation failure.
                    return result.Match(
                        ecc => ecc
                        .SetIndicationValue(new RoundingValueChangeContext(request.Id,
                            request.Value,
                            request.RangeId,
                            _indicationService,
                            _staticEccentricityCalculationsService,
                            true))
                        .Finally(result => _repository.TryAddStaticEccentricityOrDispatchEventsAsync(result, ecc, cancellationToken)),
                        () => Task.FromResult(PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder.Zero()));
                });
        }
    }
}
