/*
 * Handles removal of a dynamic-test article inside a unit of work. It checks that the article
 * exists, publishes an ArticleDeletedEvent carrying its id, and then accepts the unit's changes.
 * Apart from the existence check, the handler makes no repository call; the event is the only
 * signal it sends.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands.Handlers
{
    public class RemoveDynamicTestArticleCommandHandler : AsyncRequestHandler<RemoveDynamicTestArticleCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IMediator _mediator;
        private readonly IArticlesRepository _articlesRepository;

        public RemoveDynamicTestArticleCommandHandler(IUoWManager uowManager,
            IMediator mediator,
            IArticlesRepository articlesRepository)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _articlesRepository = articlesRepository ?? throw new ArgumentNullException(nameof(articlesRepository));
        }

        protected override async Task Handle(RemoveDynamicTestArticleCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using (var uow = _uowManager.CreateUnitOfWork())
            {
                // An unknown id throws DomainValidationException before any event is published, so
                // nothing is accepted for it.
                if (!await _articlesRepository.CheckArticleExists(request.Id, cancellationToken).ConfigureAwait(true))
                {
                    throw new DomainValidationException($"Article {request.Id} does not exits");
                }

                // The event is published while the unit of work is still open and before
                // AcceptChanges.
                await _mediator.Publish(new ArticleDeletedEvent
                {
                    ArticleId = request.Id
                }, cancellationToken).ConfigureAwait(true);

                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
        }
    }
}
