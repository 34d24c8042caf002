/*
 * Handles the command that sets the test load on the stored NAWI control instrument pre-test.
 * Handle loads the pre-test from its repository and builds a candidate from the command. It passes
 * that candidate to the aggregate's SetTestLoad together with the indication service and the
 * specification factory. It then saves the aggregate, dispatches its domain events and clears
 * them, and each step runs only if the one before it succeeded.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNAWITestLoad;

using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;

using MediatR;
using CSharpFunctionalExtensions;

using Castle.Core.Internal;

using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;

public record SetNAWITestLoadHandler : IRequestHandler<SetNAWITestLoadCommand, Result<Unit, IValidationState>>
{
    private readonly INAWIControlInstrumentPreTestRepository _repository;
    private readonly INAWIControlInstrumentSetupRepository _setupRepository;

    private readonly INAWIIndicationService _nAWIIndicationService;
    private readonly ISpecificationFactory _specificationFactory;
    private readonly IDomainEventDispatcher _domainEventDispatcher;
    /// <summary>
    /// Each stored dependency is null-checked here, so a missing one throws ArgumentNullException
    /// when the handler is built rather than partway through Handle.
    /// </summary>
    public SetNAWITestLoadHandler(INAWIControlInstrumentPreTestRepository repository,

        INAWIIndicationService nAWIIndicationService,
        ITypeMapper mapper,
        ISpecificationFactory specificationFactory,
        INAWIControlInstrumentSetupRepository setupRepository,
        IDomainEventDispatcher domainEventDispatcher)
    {
        _setupRepository = setupRepository ?? throw new ArgumentNullException(nameof(setupRepository));
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        _nAWIIndicationService = nAWIIndicationService ?? throw new ArgumentNullException(nameof(nAWIIndicationService));
        _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
        _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
    }
    public async Task<Result<Unit, IValidationState>> Handle(SetNAWITestLoadCommand request, CancellationToken cancellationToken)
    {
        // A null command throws instead of being returned as a validation failure.
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var maxCapacity = await _setupRepository.GetMaxCapacity(cancellationToken).ConfigureAwait(false);

        // GetAsync takes only the cancellation token, so nothing in the command selects the
        // pre-test; Ensure turns a null result into an ElementNotFound failure before Match runs.
        return await ValidationStateBuilder.Pure(_repository.GetAsync(cancellationToken)
           .Ensure(nawi => nawi != null, _ => ValidationStateBuilder.Zero()
               .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(Domain.Context.NAWIControlInstrument.Aggregates.NAWIControlInstrumentPreTest), string.Empty)).Error))
           .Bind(result => result.Match(nawi =>
           {
               return
               ValidationStateBuilder.Pure()
                                     .Bind(candidate =>
                                     {
                                         // SetTestLoad decides whether the load is accepted; if it
                                         // returns a failure, the Check and Tap steps after it are
                                         // skipped, so nothing is saved or dispatched.
                                         return nawi.SetTestLoad(new Domain.Context.NAWIControlInstrument.Candidates.NAWITestLoadCandidate
                                         {
                                             TestLoad = request.TestLoad.TestLoad.TestLoad,
                                             UsedWeights = request.TestLoad.TestLoad.UsedWeights,
                                         },
                                         _nAWIIndicationService, _specificationFactory);
                                     })
                                     .Check(_ =>
                                     {
                                         // Check runs the save but keeps the earlier result, so a
                                         // failed save stops the chain before any event is
                                         // dispatched.
                                         return _repository.AddOrUpdateAsync(nawi, cancellationToken);
                                     })
                                     .Tap(async _ =>
                                     {
                                         // Events are dispatched one at a time, in order, after
                                         // the save; if one dispatch throws, later events are not
                                         // sent and the list is not cleared.
                                         foreach (var de in nawi.DomainEvents)
                                         {
                                             await _domainEventDispatcher.DispatchAsync(de, cancellationToken).ConfigureAwait(false);
                                         }

                                     })
                                     .Tap(_ =>
                                     {
                                         // Clearing comes last so that the loop above still has
                                         // the events to send; clearing first would leave nothing
                                         // to dispatch.
                                         nawi.ClearDomainEvents();
                                     })
                                     .AsUnit();
           }, state =>
           {
               // If the pre-test cannot be loaded, or none is stored, its state is dropped and
               // Zero is returned instead.
               return Task.FromResult(ValidationStateBuilder.Zero());
           }))
           .ConfigureAwait(false);
    }
}
