/*
 * Read-only queries for dynamic reproducibility tests. They return string pairs for performed
 * articles and string-to-int pairs for the conveyors of performed dynamic tests, each inside a
 * Result with an IValidationState failure.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts
{
    public interface IDynamicReproducibilityTestReadModelRepository
    {
        Task<Result<IEnumerable<KeyValuePair<string, string>>, IValidationState>>
            GetPerformedDynamicReproducibilityArticlesIdsAsync(CancellationToken cancellationToken);
        Task<Result<IEnumerable<KeyValuePair<string, int>>, IValidationState>> GetConveyorsFroPerformedDynamicTests(CancellationToken cancellationToken);
    }
}
