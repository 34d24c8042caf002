/*
 * Reverts one indication on a stored static repeatability test and saves the result, returning a
 * Result that carries a validation state on failure. Handle chains Result steps: it builds the
 * stage from the request state, loads the method selection, builds the test ID, loads the test,
 * reverts the indication and stores the test. Each step runs only if the one before it succeeded,
 * so the caller receives the first failure and no later step runs.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using CSharpFunctionalExtensions;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.RevertIndication;

public class RevertStaticRepeatabilityIndicationCommandHandler : IRequestHandler<RevertStaticRepeatabilityIndicationCommand, Result<Unit, IValidationState>>
{
    private readonly IStaticRepeatabilityRepository _seccRepository;
    private readonly IAWIIndicationService _indicationService;
    private readonly IMethodSelectionRepository _methodSelectionRepository;
    private readonly IStaticRepeatabilityCalculationsService _staticRepeatabilityCalculationService;

    public RevertStaticRepeatabilityIndicationCommandHandler(
        IStaticRepeatabilityRepository seccRepository,
        IAWIIndicationService indicationsService,
        IMethodSelectionRepository methodSelectionRepository,
        IStaticRepeatabilityCalculationsService staticRepeatabilityCalculationService)
    {
        // Each dependency is checked when the handler is built, so a missing one fails at
        // construction rather than partway through a request.
        _seccRepository = seccRepository ?? throw new ArgumentNullException(nameof(seccRepository));
        _indicationService = indicationsService ?? throw new ArgumentNullException(nameof(indicationsService));
        _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        _staticRepeatabilityCalculationService = staticRepeatabilityCalculationService ?? throw new ArgumentNullException(nameof(staticRepeatabilityCalculationService));
    }

    /// <inheritdoc/>
    public async Task<Result<Unit, IValidationState>> Handle(RevertStaticRepeatabilityIndicationCommand request, CancellationToken cancellationToken)
    {
        // A null request throws instead of returning a failed Result, because every later step
        // reads its state.
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // The stage comes from the request's own state, not from the stored certificate as in the
        // send handler; if CertificateStage.Create rejects the value, nothing is loaded.
        return await CertificateStage
            .Create(request.State.Stage)
            .Bind(
                (stage) =>
                {
                    // If the method selection cannot be loaded, the chain stops here with that
                    // failure, just as a bad ID or a failed lookup would.
                    return _methodSelectionRepository
                        .GetAsync(cancellationToken)
                        .Bind(
                            (methodSelection) =>
                            {
                                // The test ID combines the stage with the lane and conveyor
                                // numbers from the state and the range number carried directly on
                                // the request.
                                return StaticRepeatabilityTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber, request.RangeNo)
                                    .Bind(
                                        (testId) =>
                                        {
                                            // As in the send handler, a missing test ends the
                                            // chain before it is reverted.
                                            return _seccRepository
                                                .GetAsync(testId, cancellationToken)
                                                .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                                                .Check(
                                                    test =>
                                                    {
                                                        // Check runs the revert only for its outcome; on
                                                        // success the same test instance goes on to the
                                                        // save, so the reverted state is written, and on
                                                        // failure the save is skipped.
                                                        return test.RevertValue(request.IndicationId, _indicationService, request.State.ConveyorNumber, _staticRepeatabilityCalculationService);
                                                    })
                                                .Check(
                                                    test =>
                                                    {
                                                        // Saving after the revert means a rejected revert is
                                                        // never persisted; the third argument is true here,
                                                        // as in the send handler.
                                                        return _seccRepository
                                                            .AddOrUpdateElementAsync(test, cancellationToken, true);
                                                    });
                                        });
                            })
                        .AsUnit();
                })
            .ConfigureAwait(false);
    }
}
