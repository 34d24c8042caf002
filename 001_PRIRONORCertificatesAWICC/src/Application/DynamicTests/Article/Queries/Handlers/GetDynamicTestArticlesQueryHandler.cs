/*
 * Lists all test articles as DTOs. The handler opens a unit of work, loads every test article from
 * the articles repository, and maps each one to an ArticleDto. The results are collected into an
 * array on the response. The request object carries no filter and is not read.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.TypeMapping;
using PRIRONOR.TD.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Queries.Handlers;

public class GetDynamicTestArticlesQueryHandler : IRequestHandler<GetDynamicTestArticlesQuery, DynamicTestArticlesResponse>
{
    private readonly IUoWManager _uowManager;
    private readonly IArticlesRepository _articlesRepository;
    private readonly ITypeMapper<TestArticle, ArticleDto> _mapper;

    public GetDynamicTestArticlesQueryHandler(IUoWManager uowManager, IArticlesRepository articlesRepository, ITypeMapper<TestArticle, ArticleDto> mapper)
    {
        _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        _articlesRepository = articlesRepository;
        _mapper = mapper;
    }

    public async Task<DynamicTestArticlesResponse> Handle(GetDynamicTestArticlesQuery request,
        CancellationToken cancellationToken)
    {
        using IUnitOfWork uow = _uowManager.CreateUnitOfWork();

        var articles = await _articlesRepository.GetAllTestArticles(cancellationToken).ConfigureAwait(true);

        // ToArray runs every mapping before Handle returns, while the unit of work is still open.
        // If the repository returns no articles, Articles is an empty array.
        return new DynamicTestArticlesResponse()
        {
            Articles = articles
                .Select(x => _mapper.Map(x))
                .ToArray()
        };
    }
}
