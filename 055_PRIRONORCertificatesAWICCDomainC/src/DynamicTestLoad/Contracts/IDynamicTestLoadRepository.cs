/*
 * Repository for the DynamicTestLoadDefinition aggregate that also fetches one Article by its
 * string id, returning a Result whose failure side is an IValidationState.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts
{
    public interface IDynamicTestLoadRepository : IDataRepositoryBase<DynamicTestLoadDefinition>
    {
        Task<Result<Article, IValidationState>> GetArticleAsync(string id, CancellationToken cancellationToken);
    }
}
