/*
 * Read-only queries over dynamic repeatability tests, each returning a Result whose failure side
 * is an IValidationState. They give pairs describing performed articles and conveyors, one read
 * model chosen by lane, conveyor, article and stage, and every read model as a read-only
 * collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts
{
    public interface IDynamicRepeatabilityTestReadModelRepository
    {
        Task<Result<IEnumerable<KeyValuePair<string, string>>, IValidationState>> GetPerformedDynamicRepeatabilityArticlesIdsAsync(CancellationToken cancellationToken);
        Task<Result<IEnumerable<KeyValuePair<string, int>>, IValidationState>> GetConveyorsFroPerformedDynamicTests(CancellationToken cancellationToken);
        /// <summary>
        /// All four arguments are needed to pick out a single read model.
        /// </summary>
        Task<Result<DynamicRepeatabilityReadModel, IValidationState>> GetReadModel(int laneNumber, int conveyorNumber, string articleId,string stage,  CancellationToken cancellationToken);
        Task<Result<ReadOnlyCollection<DynamicRepeatabilityReadModel>, IValidationState>> GetAllReadModels(CancellationToken cancellationToken);
    }
}
