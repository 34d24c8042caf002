/*
 * Handles the article-calibrated notification by loading the AWICC model through the repository
 * and passing the calibrated article's id to the model's dynamic-test section.
 */
namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.EventHandlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
    using PRIRONOR.Certificates.AWICC.Repositories;

    public class ArticleCalibratedNotificationHandler : INotificationHandler<ArticleCalibratedEvent>
    {
        private readonly IAwiccRepository _awiccRepository;

        public ArticleCalibratedNotificationHandler(IAwiccRepository awiccRepository)
        {
            _awiccRepository = awiccRepository;
        }

        public async Task Handle(ArticleCalibratedEvent notification, CancellationToken cancellationToken)
        {
            // A null notification is rejected before the repository is called.
            if (notification == null) throw new ArgumentNullException(nameof(notification));

            // ConfigureAwait(true) resumes on the captured context before the model is changed,
            // and the model is loaded again for every notification.
            var model = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
            model.Tests.DynamicTests.ArticleCalibrated(notification.ArticleId);
        }
    }
}
