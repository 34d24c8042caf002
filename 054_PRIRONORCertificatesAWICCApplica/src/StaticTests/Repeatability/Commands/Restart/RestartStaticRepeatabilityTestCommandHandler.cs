/*
 * Restarts a static repeatability test. The test id is worked out from the request's test state
 * and range number, the test is loaded, and a missing test becomes a validation failure. Next the
 * method selection is loaded, and the test rebuilds its indications for the conveyor using the
 * selection's tolerances and the audit reason. The test is saved only after that succeeds, and
 * only after a successful save are its restart events dispatched and cleared. Callers see Unit on
 * success, or the validation state from the first step that failed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

#nullable enable

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.Restart;

/// <summary>
/// Only the dispatcher, the two repositories, the indication service and the calculations service
/// are used by Handle and CreateAudit.
/// </summary>
public class RestartStaticRepeatabilityTestCommandHandler(
    IDomainEventDispatcher domainEventDispatcher,
    IStaticRepeatabilityRepository staticRepeatabilityRepository,
    IMethodSelectionRepository methodSelectionRepository,
    IAWIIndicationService indicationService,
    IStaticRepeatabilityCalculationsService calculations,
    IAwiccStaticToleranceService toleranceService,
    IAwiccHighResolutionService highResolutionService,
    ISpecificationFactory specificationFactory)
    : IRequestHandler<RestartStaticRepeatabilityTestCommand, Result<Unit, IValidationState>>
{
    /// <summary>
    /// Each field throws ArgumentNullException for a null dependency, so a badly wired handler
    /// fails when it is built rather than partway through a restart.
    /// </summary>
    private readonly IDomainEventDispatcher _domainEventDispatcher = domainEventDispatcher ??
                                                                     throw new ArgumentNullException(
                                                                         nameof(domainEventDispatcher));

    private readonly IMethodSelectionRepository _methodSelectionRepository = methodSelectionRepository ??
                                                                             throw new ArgumentNullException(
                                                                                 nameof(methodSelectionRepository));

    private readonly IStaticRepeatabilityRepository _staticRepeatabilityRepository = staticRepeatabilityRepository ??
                                                                                    throw new ArgumentNullException(
                                                                                        nameof(
                                                                                            staticRepeatabilityRepository));

    private readonly IAWIIndicationService _indicationService = indicationService ??
                                                               throw new ArgumentNullException(
                                                                   nameof(indicationService));

    private readonly IStaticRepeatabilityCalculationsService _calculationService = calculations ??
                                                                                  throw new ArgumentNullException(
                                                                                      nameof(calculations));

    private readonly IAwiccStaticToleranceService _toleranceService = toleranceService ??
                                                                     throw new ArgumentNullException(
                                                                         nameof(toleranceService));

    private readonly IAwiccHighResolutionService _highResolutionService = highResolutionService ??
                                                                          throw new ArgumentNullException(
                                                                              nameof(highResolutionService));

    private readonly ISpecificationFactory _specificationFactory = specificationFactory ??
                                                                   throw new ArgumentNullException(
                                                                       nameof(specificationFactory));

    /// <summary>
    /// Each step in the chain runs only if the one before it succeeded, and the first failure is
    /// passed straight through to the result.
    /// </summary>
    public async Task<Result<Unit, IValidationState>> Handle(RestartStaticRepeatabilityTestCommand request,
        CancellationToken cancellationToken)
    {
        // A null request throws instead of returning a failed Result, because there is no test
        // state to build an id from.
        if (request is null) throw new ArgumentNullException(nameof(request));

        // Each Check keeps its input value and only adds the failure of its own step. So a failed
        // save skips the audit, and a failed RecreateIndications skips both the save and the
        // audit. Failures from loading the method selection also stop the chain. AsUnit then drops
        // the method selection value and keeps only success or the validation state.
        return await request.TestState
            .ToStaticRepeatabilityTestId(request.RangeNo)
            .Bind(x => _staticRepeatabilityRepository.GetAsync(x, cancellationToken))
            .EnsureNotNull(ValidationStateBuilder.Zero().Error)
            .Bind(test => _methodSelectionRepository.GetAsync(cancellationToken)
                .Check(methodSelection => test
                    .RecreateIndications(request.TestState.ConveyorNumber,
                        methodSelection.TolerancesToApply.Value.ToAwiccTolerance(), _indicationService,
                        _calculationService, request.AuditReason)
                    .Check(_ => _staticRepeatabilityRepository.AddOrUpdateElementAsync(test, cancellationToken, true))
                    .Tap(_ => CreateAudit(test))))
            .AsUnit()
            .ConfigureAwait(false);
    }

    /// <summary>
    /// This runs after the test has been persisted, so events go out only for restarts that were
    /// actually stored.
    /// </summary>
    private void CreateAudit(StaticRepeatabilityTest test)
    {
        // ToList takes a snapshot, which lets RemoveDomainEvent change the test's event collection
        // inside the loop without altering the sequence being enumerated. Only restart events are
        // taken, and any other events stay on the test.
        foreach (StaticRepeatabilityIndicationRestartEvent domainEvent in test.DomainEvents
                     .OfType<StaticRepeatabilityIndicationRestartEvent>().ToList())
        {
            // Dispatch happens one event at a time, in the order the test holds them.
            _domainEventDispatcher.Dispatch(domainEvent);
            // Removing the event after dispatch keeps it from staying on the test and being
            // dispatched again later.
            test.RemoveDomainEvent(domainEvent);
        }
    }
}
