/*
 * Handles the article-deleted notification by loading the AWICC model through the repository and
 * passing the removed article's id to the model's dynamic-test section.
 */
namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.EventHandlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
    using PRIRONOR.Certificates.AWICC.Repositories;

    public class ArticleDeletedNotificationHandler : INotificationHandler<ArticleDeletedEvent>
    {
        private readonly IAwiccRepository _awiccRepository;

        public ArticleDeletedNotificationHandler(IAwiccRepository awiccRepository)
        {
            _awiccRepository = awiccRepository;
        }

        public async Task Handle(ArticleDeletedEvent notification, CancellationToken cancellationToken)
        {
            // A null notification is rejected before the repository is called.
            if (notification == null) throw new ArgumentNullException(nameof(notification));

            // The model is fetched again for each notification, so the handler keeps no state of
            // its own between calls.
            var model = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
            model.Tests.DynamicTests.ArticleRemoved(notification.ArticleId);
        }
    }
}
