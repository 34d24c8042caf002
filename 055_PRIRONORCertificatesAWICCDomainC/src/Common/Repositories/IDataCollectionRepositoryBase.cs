/*
 * Contract for an asynchronous store that holds many domain models keyed by their Id. Each
 * operation reports failure as an IValidationState inside a Result, and writes and removals use
 * Unit as their success value. GetAsMaybeAsync returns a Maybe, where GetAsync returns the model
 * itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories
{
    /// <summary>
    /// The IIdentifiable&lt;TKey&gt; constraint makes the key taken by ExistsAsync, GetAsync,
    /// GetAsMaybeAsync and RemoveAsync the same type as an element's Id.
    /// </summary>
    public interface IDataCollectionRepositoryBase<TDomainModel, TKey>
        where TDomainModel : class, IIdentifiable<TKey>
    {
        public Task<Result<Unit, IValidationState>> AddOrUpdateElementAsync(
            TDomainModel entity,
            CancellationToken cancellationToken,
            bool updateStorage = true);

        public Task<Result<bool, IValidationState>> ExistsAsync(TKey key, CancellationToken cancellationToken);

        /// <summary>
        /// filter defaults to null, so callers may pass only the cancellation token.
        /// </summary>
        public Task<Result<bool, IValidationState>> AnyExistsAsync(
            CancellationToken cancellationToken,
            Func<TDomainModel, bool>? filter = null);

        public Task<Result<TDomainModel, IValidationState>> GetAsync(
            TKey key,
            CancellationToken cancellationToken);

        public Task<Result<ReadOnlyCollection<TDomainModel>, IValidationState>> GetAllAsync(
            CancellationToken cancellationToken);

        public Task<Result<Unit, IValidationState>> RemoveAllAsync(CancellationToken cancellationToken);

        public Task<Result<Maybe<TDomainModel>, IValidationState>> GetAsMaybeAsync(
            TKey key,
            CancellationToken cancellationToken);

        public Task<Result<Unit, IValidationState>> AddOrUpdateCollectionAsync(
            ReadOnlyCollection<TDomainModel> domainModels,
            CancellationToken cancellationToken);

        public Task<Result<Unit, IValidationState>> RemoveAsync(TKey key, CancellationToken cancellationToken);
    }
}
