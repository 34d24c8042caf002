/*
 * Declares creation of test articles by id, with or without a domain event dispatcher passed in.
 */
using System;
using PRIRONOR.Certificates.DDD.Core;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article
{
    public interface ITestArticleFactory
    {
        TestArticle CreateArticle(Guid id);
        TestArticle CreateArticle(IAnyEventDispatcher domainEventDispatcher, Guid id);
    }
}
