/*
 * Supplies read models for dynamic test loads: the load definition, the article and its reference
 * weight looked up by a test load id string, the progress of all articles, and the test load
 * weights as a decimal array. Only GetTestLoadWeights wraps its result in a Result with
 * IValidationState; the other methods return their read models directly.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts
{
    public interface IDynamicTestLoadReadModelRepository
    {
        public Task<DynamicTestLoadDefinitionReadModel> GetDynamicTestLoadDefinitionReadModelAsync(
            CancellationToken cancellationToken);

        public Task<ArticleReferenceWeightReadModel> GetArticleReferenceWeightReadModelAsync(
            string testLoadId,
            CancellationToken cancellationToken);

        public Task<ArticleReadModel> GetArticleReadModelAsync(string testLoadId, CancellationToken cancellationToken);

        public Task<IEnumerable<ArticleProgressReadModel>> GetArticlesProgressReadModelAsync(CancellationToken cancellationToken);

        public Task<Result<decimal[], IValidationState>> GetTestLoadWeights(
            CancellationToken cancellationToken);
    }
}
