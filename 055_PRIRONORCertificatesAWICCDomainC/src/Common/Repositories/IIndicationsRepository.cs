/*
 * Returns, asynchronously, a read-only collection of indications of type T for one TId, or an
 * IValidationState on failure.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories
{
    public interface IIndicationsRepository<T, TId>
    {
        public Task<Result<IReadOnlyCollection<T>, IValidationState>> GetIndicationsAsync(
            TId id,
            CancellationToken cancellationToken);
    }
}
