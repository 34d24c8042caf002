/*
 * Declares read access to test articles: all of them, one by its Guid, or a yes-or-no check that
 * an article with that Guid exists. Each call is asynchronous and cancellable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;

namespace PRIRONOR.Certificates.AWICC.Repositories
{
   public interface IArticlesRepository
   {
      Task<IEnumerable<TestArticle>> GetAllTestArticles(CancellationToken cancellationToken);
      Task<TestArticle> GetTestArticle(Guid articleId, CancellationToken cancellationToken);
      Task<bool> CheckArticleExists(Guid articleId, CancellationToken cancellationToken);
   }
}
