/*
 * Updates the descriptive data of one dynamic-test article: its name, string article id, nominal
 * mass, tare and dimensions. The article is fetched by its Guid Id and edited in place. The change
 * is then announced through an ArticleModifiedEvent with the mapped DTO and committed through the
 * unit of work afterwards.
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
    public class ModifyDynamicTestArticleCommandHandler : AsyncRequestHandler<ModifyDynamicTestArticleCommand>
    {
        private readonly IUoWManager _uowManager;
        private readonly IMediator _mediator;
        private readonly IArticlesRepository _articlesRepository;
        private readonly ITypeMapper<TestArticle, ArticleDto> _mapper;

        public ModifyDynamicTestArticleCommandHandler(IUoWManager uowManager, 
            IMediator mediator,
            IArticlesRepository articlesRepository,
            ITypeMapper<TestArticle, ArticleDto> mapper)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator)); ;
            _articlesRepository = articlesRepository;
            _mapper = mapper;
        }
        protected override async Task Handle(ModifyDynamicTestArticleCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using (var uow = _uowManager.CreateUnitOfWork())
            {
                // The article is looked up by request.Id, the Guid key; request.ArticleId is a
                // separate string value written onto the article below.
                var article = await _articlesRepository.GetTestArticle(request.Id, cancellationToken).ConfigureAwait(true);
                article.Name = request.ArticleName;
                article.ArticleId = request.ArticleId;
                article.NominalMass = request.NominalMass;
                article.Tare = request.Tare;
                // Length, width and height are packed into a new PhysicalDimension, which replaces
                // the old one as a whole.
                article.Dimension = new PhysicalDimension(request.Length, request.Width, request.Height);

                // Mapping happens after all fields are set, so subscribers receive the edited
                // state. Publishing comes before AcceptChanges, so the commit is skipped if a
                // handler throws.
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
