/*
 * Finds the test article with the largest nominal mass and returns it mapped to an article DTO.
 * Inside a unit of work, Handle loads every test article, sorts the articles by nominal mass in
 * descending order and takes the first one.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.Handlers
{
    using Application.Dtos.Tests.Dynamic;
    using Domain.TestsData.Dynamic.Article;
    using DDD.Core.Infrastructure;
    using MediatR;
    using Repositories;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using TypeMapping;

    public class GetHeaviestDynamicTestLoadQueryHandler : IRequestHandler<GetHeaviestDynamicTestLoadQuery, HeaviestDynamicTestLoadResponse>
    {
        private readonly IUoWManager _uowManager;
        private readonly IArticlesRepository _articlesRepository;
        private readonly ITypeMapper<TestArticle, ArticleDto> _typeMapper;

        public GetHeaviestDynamicTestLoadQueryHandler(IUoWManager uowManager, IArticlesRepository articlesRepository, ITypeMapper<TestArticle, ArticleDto> typeMapper)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _articlesRepository = articlesRepository ?? throw new ArgumentNullException(nameof(articlesRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }


        // ------------------- INTERFACE MEMBERS -------------------

        #region IRequestHandler<GetHeaviestDynamicTestLoadQuery,HeaviestDynamicTestLoadResponse> Members

        public async Task<HeaviestDynamicTestLoadResponse> Handle(GetHeaviestDynamicTestLoadQuery request, CancellationToken cancellationToken)
        {
            // The unit of work covers the repository read and is disposed when the response is
            // returned.
            using (var uow = _uowManager.CreateUnitOfWork())
            {
                // When there are no test articles the response carries a null article. When
                // several share the largest nominal mass, which one is returned depends on the
                // order the repository gives.
                var articles = await _articlesRepository.GetAllTestArticles(cancellationToken).ConfigureAwait(true);
                // Example: nominal masses 5, 20 and 10 sort to 20, 10, 5, so the article with mass
                // 20 is chosen.
                var heaviest = articles.OrderByDescending(x => x.NominalMass).FirstOrDefault();
                // Only the chosen article goes through the mapper; the other articles are never
                // converted.
                var response = new HeaviestDynamicTestLoadResponse()
                {
                    Article = heaviest == null ? null : _typeMapper.Map(heaviest)
                };
                return response;
            }
        }

        #endregion

    }
}
