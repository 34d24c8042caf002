using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories
{
    /// <summary>
    /// Storage contract for a single instance of a domain model, with no key.
    /// </summary>
    public interface IDataRepositoryBase<TDomainModel> where TDomainModel : class
    {
        /// <summary>
        /// The write to storage is always awaited, whatever waitForStorage says, so it has
        /// finished when the returned task completes.
        /// </summary>
        public Task<Result<Unit, IValidationState>> AddOrUpdateAsync(
            TDomainModel entity,
            CancellationToken cancellationToken,
            bool updateStorage = true,
            bool waitForStorage = false);

        public Task<Result<bool, IValidationState>> ExistsAsync(CancellationToken cancellationToken);

        public Task<Result<TDomainModel, IValidationState>> GetAsync(CancellationToken cancellationToken);

        public Task<Result<Maybe<TDomainModel>, IValidationState>> GetAsMaybeAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Unlike the other members, this returns no Result, so failures are not reported as
        /// validation states.
        /// </summary>
        public Task RemoveAsync(CancellationToken cancellationToken);
    }
}
