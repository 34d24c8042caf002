/*
 * Defines a MediatR request with no parameters that asks for the dynamic-test articles, and the
 * response that wraps them as a read-only collection.
 */
namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Queries
{
    using System.Collections.Generic;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;

    public class GetDynamicTestArticlesQuery: IRequest<DynamicTestArticlesResponse>
    {
    }
    public class DynamicTestArticlesResponse
    {
        public IReadOnlyCollection<ArticleDto> Articles { get; set; }
    }
}
