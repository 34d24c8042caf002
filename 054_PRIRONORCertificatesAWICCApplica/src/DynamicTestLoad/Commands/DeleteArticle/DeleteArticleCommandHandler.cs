/*
 * Deletes an article from the single dynamic test load aggregate: the handler loads the aggregate,
 * asks it to delete the article for the request's TestloadId and Confirmed flag, saves it, then
 * publishes the events it raised. Each step is chained as a result, so the first failure stops the
 * chain and its validation state is returned, while success yields Unit.
 */
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.DeleteArticle {
    public class DeleteArticleCommandHandler :
        IRequestHandler<DeleteArticleCommand, Result<Unit, IValidationState>> {
        private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public DeleteArticleCommandHandler(
            IDynamicTestLoadRepository dynamicTestLoadRepository,
            IDomainEventDispatcher domainEventDispatcher) {
            // Null dependencies fail here at construction, so Handle can use both fields without
            // checks.
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        /// <summary>
        /// A null request throws instead of becoming a failed result; when the repository returns
        /// null, CheckIf skips the delete and the save, so the chain still ends in Unit.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(DeleteArticleCommand request,
            CancellationToken cancellationToken) {
            // Events are dispatched only after AddOrUpdateAsync succeeds, then cleared so a later
            // save does not raise them again. Each DispatchAsync is awaited in turn, so clearing
            // runs only after dispatch finishes.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(a => _dynamicTestLoadRepository.GetAsync(cancellationToken))
                .CheckIf(dtl => dtl != null, dtl => dtl.DeleteArticle(request.TestloadId, request.Confirmed)
                    .Check(a => _dynamicTestLoadRepository.AddOrUpdateAsync(dtl, cancellationToken)
                        .Tap(async _ => {
                            // Events are dispatched one at a time in the order the aggregate holds
                            // them.
                            foreach (var c in dtl.DomainEvents)
                                await _domainEventDispatcher.DispatchAsync(c, cancellationToken).ConfigureAwait(false);
                        })
                        .Tap(_ => dtl.ClearDomainEvents())))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
