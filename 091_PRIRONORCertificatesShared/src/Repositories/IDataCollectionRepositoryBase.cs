/*
 * Declares asynchronous repository contracts for a keyed collection of domain models, for a single
 * stored domain model, and for fetching a read model. Every method except
 * IDataRepositoryBase.RemoveAsync returns a CSharpFunctionalExtensions Result whose error side is
 * an IValidationState. MediatR Unit stands in where there is no value to return.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;


namespace PRIRONOR.Certificates.Shared.Repositories
{
    /// <summary>
    /// TDomainModel must implement IIdentifiable&lt;TKey&gt;, which ties each element to the key
    /// type used by ExistsAsync, GetAsync, GetAsMaybeAsync and RemoveAsync.
    /// </summary>
    public interface IDataCollectionRepositoryBase<TDomainModel, TKey> where TDomainModel : class, IIdentifiable<TKey>
    {
        /// <summary>
        /// The updateStorage flag is true when the caller omits it.
        /// </summary>
        Task<Result<Unit, IValidationState>> AddOrUpdateElementAsync(TDomainModel entity, CancellationToken cancellationToken, 
            bool updateStorage = true);

        Task<Result<bool, IValidationState>> ExistsAsync(TKey key, CancellationToken cancellationToken);

        Task<Result<bool, IValidationState>> AnyExistsAsync(CancellationToken cancellationToken, Func<TDomainModel, bool> filter = null);

        Task<Result<TDomainModel, IValidationState>> GetAsync(TKey key, CancellationToken cancellationToken);

        Task<Result<ReadOnlyCollection<TDomainModel>, IValidationState>> GetAllAsync(CancellationToken cancellationToken);

        Task<Result<Unit, IValidationState>> RemoveAllAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Unlike GetAsync, this wraps the element in Maybe, so an absent key can come back as an
        /// empty value rather than on the error side.
        /// </summary>
        Task<Result<Maybe<TDomainModel>, IValidationState>> GetAsMaybeAsync(TKey key, CancellationToken cancellationToken);

        Task<Result<Unit, IValidationState>> AddOrUpdateCollectionAsync(ReadOnlyCollection<TDomainModel> domainModels, CancellationToken cancellationToken);

        Task<Result<Unit, IValidationState>> RemoveAsync(TKey key, CancellationToken cancellationToken);
    }

    public interface IDataRepositoryBase<TDomainModel> where TDomainModel : class
    {
        /// <summary>
        /// When omitted, updateStorage is true and waitForStorage is false.
        /// </summary>
        Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TDomainModel entity, CancellationToken cancellationToken, 
            bool updateStorage = true, bool waitForStorage = false);

        Task<Result<bool, IValidationState>> ExistsAsync(CancellationToken cancellationToken);

        Task<Result<TDomainModel, IValidationState>> GetAsync(CancellationToken cancellationToken);

        Task<Result<Maybe<TDomainModel>, IValidationState>> GetAsMaybeAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Returns a bare Task, so unlike the other members it reports no Result or validation
        /// state.
        /// </summary>
        Task RemoveAsync(CancellationToken cancellationToken);
    }

    public interface IReadModelDataRepository
    {
        /// <summary>
        /// The caller picks the read-model type on each call, and it must be a reference type.
        /// </summary>
        Task<Result<TReadModel, IValidationState>> GetReadModelAsync<TReadModel>(CancellationToken cancellationToken) where TReadModel : class;
    }
}
