/*
 * Handles the command that rebuilds the indications of an existing static eccentricity test.
 * Handle loads the method selection read model and turns the command's test state into a test id.
 * It then loads the test and builds a tolerance from the method's tolerances. Finally it asks the
 * test to recreate its indications, then saves the test and dispatches its events. Each step runs
 * only if the previous one succeeded, so the first failure becomes the returned result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.Restart
{
   /// <summary>
   /// Resolved through MediatR for RestartStaticEccentricityTestCommand; returns Unit on success or
   /// an IValidationState describing the failure.
   /// </summary>
   public class RestartStaticEccentricityTestCommandHandler : IRequestHandler<RestartStaticEccentricityTestCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Source of the method selection whose Tolerances name the AwiccTolerance passed to
        /// RecreateIndications.
        /// </summary>
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
        /// <summary>
        /// Used both to load the test and to persist it with its domain events dispatched.
        /// </summary>
        private readonly IStaticEccentricityRepository _staticEccentricityRepository;
        private readonly IAWIIndicationService _indicationService;
        private readonly IStaticEccentricityCalculationService _calculationService;

        /// <summary>
        /// Every dependency is required; a null argument throws ArgumentNullException at
        /// construction rather than failing later inside Handle.
        /// </summary>
        public RestartStaticEccentricityTestCommandHandler(IStaticEccentricityRepository staticEccentricityRepository,
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
             IAWIIndicationService indicationService,
             IStaticEccentricityCalculationService calculations)
        {
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new System.ArgumentNullException(nameof(methodSelectionReadModelRepository));
            _staticEccentricityRepository = staticEccentricityRepository ?? throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _calculationService = calculations ?? throw new System.ArgumentNullException(nameof(calculations));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RestartStaticEccentricityTestCommand request, CancellationToken cancellationToken)
        {

            // A null command throws instead of becoming a validation failure.
            if (request == null)
            {
                throw new System.ArgumentNullException(nameof(request));
            }

            // Pure wraps the read model in a successful result so the flow can be composed with
            // Bind; because the read model is awaited before the chain starts, it is fetched even
            // when the test id later proves invalid.
            return await ValidationStateBuilder
                  .Pure(await _methodSelectionReadModelRepository.GetReadModelAsync(cancellationToken).ConfigureAwait(false))
                  .Bind((method) =>
                   request.TestState.ToTestId()
                         .Bind((x) => _staticEccentricityRepository.GetStaticEccentricityAsync(x, cancellationToken)
                               .Bind((staticTest) => AwiccTolerance.
                               Create(method.Tolerances.ToAwiccToleranceName())
                               .Bind((tolerance) =>
                                   staticTest.Match((test) =>
                                          test.RecreateIndications(request.TestState.ConveyorNumber, tolerance, _indicationService, _calculationService, request.AuditReason)
                                          .Bind(_ => _staticEccentricityRepository.AddOrUpdateAndDispatchAsync(test, cancellationToken))
                                          .TapError((_) => test.ClearDomainEvents()),
                                      () => Task.FromResult(ValidationStateBuilder.Zero()))
                                          )))).ConfigureAwait(false);
        }
    }
}
