/*
 * Replaces the belt characteristics of one dynamic-test article. Inside a unit of work it loads
 * the article and swaps in a new BeltCharacteristics built from the four command values. It then
 * publishes an ArticleModifiedEvent carrying the mapped article, and only afterwards commits.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands.Handlers
{
    public class ModifyDynamicTestArticleBeltCharacteristicsCommandHandler : AsyncRequestHandler<ModifyDynamicTestArticleBeltCharacteristicsCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IMediator _mediator;
        private readonly IArticlesRepository _articlesRepository;
        private readonly ITypeMapper<TestArticle, ArticleDto> _mapper;

        /// <summary>
        /// All four dependencies are null-checked at construction.
        /// </summary>
        public ModifyDynamicTestArticleBeltCharacteristicsCommandHandler(IUoWManager uowManager,
            IMediator mediator,
            IArticlesRepository articlesRepository,
            ITypeMapper<TestArticle, ArticleDto> mapper)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _articlesRepository = articlesRepository ?? throw new ArgumentNullException(nameof(articlesRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }
        protected override async Task Handle(ModifyDynamicTestArticleBeltCharacteristicsCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using (var uow = _uowManager.CreateUnitOfWork())
            {
                var article = await _articlesRepository.GetTestArticle(request.ArticleId, cancellationToken).ConfigureAwait(true);
                // The whole value object is replaced rather than edited, so all four values come
                // from this command and none of the previous ones are kept.
                article.BeltCharacteristics = new BeltCharacteristics(request.SpecifiedBeltSpeed, 
                    request.SpecifiedThroughput,
                    request.SelectedBeltSpeed,
                    request.MeasuredBeltSpeed);

                // The event carries both the id and a DTO snapshot mapped after the change. It is
                // published before AcceptChanges, so if a handler throws, the commit is not
                // reached.
                await _mediator.Publish(new ArticleModifiedEvent
                {
                    ModifiedArticleId = article.Id,
                    ModifiedArticle = _mapper.Map(article)
                }, cancellationToken).ConfigureAwait(true);

                await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
            }
        }
    }
}
