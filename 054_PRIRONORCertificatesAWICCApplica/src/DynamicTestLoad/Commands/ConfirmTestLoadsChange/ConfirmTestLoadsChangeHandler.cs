/*
 * Handles confirmation of a test-loads change. It loads the dynamic-test-load aggregate, runs its
 * heaviest-article change check with the request's Confirmed flag, and only after that check
 * succeeds dispatches the aggregate's domain events and then clears them. The
 * CSharpFunctionalExtensions chain short-circuits, so a failed load or check skips dispatch and
 * clearing and is returned unchanged. The aggregate is then dropped, leaving Unit as the success
 * value.
 */
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;
using ISFS.Core;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.ConfirmTestLoadsChange
{
    public record ConfirmTestLoadsChangeHandler
        : IRequestHandler<ConfirmTestLoadsChangeCommand, Result<Unit, IValidationState>>
    {
        /* -- Fields -------------------------------------------------------------------------- */
        private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        /* -- Constructors -------------------------------------------------------------------- */
        public ConfirmTestLoadsChangeHandler(IDynamicTestLoadRepository dynamicTestLoadRepository,
            IDomainEventDispatcher domainEventDispatcher)
        {
            // Missing dependencies fail when the handler is constructed rather than later inside
            // Handle.
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));

        } // end constructor

        /* -- Methods ------------------------------------------------------------------------- */
        public async Task<Result<Unit, IValidationState>> Handle(ConfirmTestLoadsChangeCommand request, CancellationToken cancellationToken)
        {
            // Dispatch must come before clearing so no event is lost; clearing afterwards keeps a
            // later pass over the same aggregate instance from dispatching them again.
            return await _dynamicTestLoadRepository.GetAsync(cancellationToken)
                        .Check(dtl =>
                        {
                            // Performs validation and return appropriate result
                            return dtl.CheckForNAWIHeaviestArticleChangeConfirmation(request.Confirmed);
                        })
                        .Tap(async dtl =>
                        {
                            // Dispatch domain events
                            foreach (var c in dtl.DomainEvents)
                            {
                                // Events are awaited one at a time, in list order. If one dispatch
                                // throws, the exception escapes Handle, and the rest are neither
                                // dispatched nor cleared.
                                await _domainEventDispatcher.DispatchAsync(c, cancellationToken).ConfigureAwait(false);
                            }
                        })
                        .Tap(dtl =>
                        {
                            // Clear domain events
                            dtl.ClearDomainEvents();
                        })
                        .AsUnit()
                        .ConfigureAwait(false);
        } // end Handle()

    } // end class

} // end namespace
