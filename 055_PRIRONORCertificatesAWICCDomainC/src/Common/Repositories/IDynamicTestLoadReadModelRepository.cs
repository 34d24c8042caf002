/*
 * Read-side contract for dynamic test load data: the load definition, the article and its
 * reference weight for a test load id, progress across articles, the available test load weights,
 * and the heaviest article by gross weight. Most methods return plain values; only the weights and
 * the unit-converted article come back as a Result carrying a validation state.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories
{
    public interface IDynamicTestLoadReadModelRepository
    {
        Task<DynamicTestLoadDefinitionReadModel> GetDynamicTestLoadDefinitionReadModelAsync(CancellationToken cancellationToken);
        Task<ArticleReferenceWeightReadModel> GetArticleReferenceWeightReadModelAsync(string testLoadId, CancellationToken cancellationToken);
        Task<ArticleReadModel> GetArticleReadModelAsync(string testLoadId, CancellationToken cancellationToken);
        Task<IEnumerable<ArticleProgressReadModel>> GetArticlesProgressReadModelAsync(CancellationToken cancellationToken);
        Task<Result<decimal[], IValidationState>> GetTestLoadWeights(CancellationToken cancellationToken);

        Task<ArticleReadModel> GetHeaviestArticleByGrossWeight(CancellationToken cancellationToken);

        /// <summary>
        /// Returns the article for a test load expressed in the requested unit, or a validation
        /// failure.
        /// </summary>
        Task<Result<ArticleReadModel, IValidationState>> GetArticleInUomAsync(
            string testLoadId, string unitOfMeasure, CancellationToken cancellationToken);
    }
}
