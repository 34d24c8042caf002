/*
 * Loads a read model chosen by its type argument alone, with no key. TReadModel must be a
 * reference type, and failure comes back as an IValidationState.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories
{
    public interface IReadModelDataRepository
    {
        public Task<Result<TReadModel, IValidationState>> GetReadModelAsync<TReadModel>(
            CancellationToken cancellationToken)
            where TReadModel : class;
    }
}
