/*
 * Keeps a whole collection of identifiable domain entities as one stored value and offers
 * per-element operations over it. Most methods first read the full collection through the base
 * class's DataRepository. Writes build a new list and store it back as a read-only collection,
 * which replaces the old one. A failed read short-circuits the Result chain, so nothing is
 * written. The per-key methods treat a null stored collection as empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories
{
    /// <summary>
    /// TDomainModel must expose an Id of type TKey, and every key lookup compares it with Equals;
    /// the base repository handles the collection as a single ReadOnlyCollection value.
    /// </summary>
    public abstract class DataCollectionRepositoryBase<TDomainModel, TDataModel, TKey> :
        DataRepositoryBase<ReadOnlyCollection<TDomainModel>, ReadOnlyCollection<TDataModel>>, IDataCollectionRepositoryBase<TDomainModel,TKey>
        where TDomainModel: class, IIdentifiable<TKey>
        where TDataModel: class
    {
        protected DataCollectionRepositoryBase(
            IRepositoryFactory<ReadOnlyCollection<TDomainModel>, ReadOnlyCollection<TDataModel>> repositoryFactory) : base(repositoryFactory)
        {
        }

        /// <summary>
        /// Upserts by Id. The stored list is copied into a new List so the read-only original is
        /// not modified. The first element whose Id equals the entity's is replaced at its
        /// position; if none matches, the entity is appended. For example, stored [A(1), B(2)] with
        /// an entity of Id 2 gives [A(1), entity], and with Id 3 gives [A(1), B(2), entity]. The
        /// list changed inside Check is the one Bind writes back, and updateStorage is passed on to
        /// that write.
        /// </summary>
        public virtual async Task<Result<Unit, IValidationState>> AddOrUpdateElementAsync(TDomainModel entity, 
            CancellationToken cancellationToken, bool updateStorage = true) => await this.DataRepository.GetAsync(cancellationToken)
            .Map(coll => coll == null? new List<TDomainModel>() : new List<TDomainModel>(coll))
            .Check(list =>
                ValidationStateBuilder.Pure(list.FirstOrDefault(x => x.Id.Equals(entity.Id)))
                    .TapIf(
                        elem => elem == null, 
                        _ => list.Add(entity))
                    .TapIf(
                        elem => elem != null, 
                        elem => { var index = list.IndexOf(elem); list[index] = entity; }))
            .Bind(updatedList => this.DataRepository.AddOrUpdateAsync(updatedList.AsReadOnly(), cancellationToken, updateStorage, false))
            .ConfigureAwait(false);

        /// <summary>
        /// Replaces the stored collection wholesale with no read or merge, so stored elements
        /// missing from domainModels are dropped.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> AddOrUpdateCollectionAsync(
             ReadOnlyCollection<TDomainModel> domainModels,
            CancellationToken cancellationToken) => await this.DataRepository.AddOrUpdateAsync(domainModels, cancellationToken)
            .ConfigureAwait(false);

        /// <summary>
        /// A null stored collection yields a successful false rather than a failure.
        /// </summary>
        public virtual async Task<Result<bool, IValidationState>> ExistsAsync(TKey key, CancellationToken cancellationToken) =>
            await this.DataRepository.GetAsync(cancellationToken).Map(coll => coll?.Any(el => el.Id.Equals(key)) ?? false)
                .ConfigureAwait(false);

        /// <summary>
        /// With no filter every element matches, so the result only says whether the stored
        /// collection is non-empty.
        /// </summary>
        public virtual async Task<Result<bool, IValidationState>> AnyExistsAsync(CancellationToken cancellationToken, Func<TDomainModel, bool> filter = null) =>
            await this.DataRepository.GetAsync(cancellationToken).Map(coll => coll?.Any(filter?? (s=>true)) ?? false)
                .ConfigureAwait(false);

        /// <summary>
        /// Returns the collection exactly as read, without the null-to-empty handling the other
        /// methods apply.
        /// </summary>
        public async Task<Result<ReadOnlyCollection<TDomainModel>, IValidationState>> GetAllAsync(CancellationToken cancellationToken) => 
            await this.DataRepository.GetAsync(cancellationToken)
                .ConfigureAwait(false);

        /// <summary>
        /// A missing key or a null stored collection gives a successful Result holding null, not a
        /// failure.
        /// </summary>
        public virtual async Task<Result<TDomainModel, IValidationState>> GetAsync(TKey key, CancellationToken cancellationToken) =>
            await this.DataRepository.GetAsync(cancellationToken).Map(coll => coll?.FirstOrDefault(el => el.Id.Equals(key)))
                .ConfigureAwait(false);

        /// <summary>
        /// A null stored list is treated as empty, as in the other readers. Every element with an
        /// equal key is removed, not only the first; removing an absent key still rewrites the
        /// list unchanged.
        /// </summary>
        public virtual async Task<Result<Unit, IValidationState>> RemoveAsync(TKey key, CancellationToken cancellationToken) =>
            await this.DataRepository.GetAsync(cancellationToken)
                .Map(coll => new List<TDomainModel>((coll ?? Enumerable.Empty<TDomainModel>()).Where(c => !c.Id.Equals(key))))
                .Bind(
                    updatedList => this.DataRepository.AddOrUpdateAsync(updatedList.AsReadOnly(), cancellationToken))
                .ConfigureAwait(false);

        /// <summary>
        /// Same lookup as GetAsync, but an absent element becomes an empty Maybe instead of null.
        /// </summary>
        public async Task<Result<Maybe<TDomainModel>, IValidationState>> GetAsMaybeAsync(TKey key, CancellationToken cancellationToken) =>
            await this.DataRepository.GetAsync(cancellationToken).Map(coll => coll?.FirstOrDefault(el => el.Id.Equals(key)))
                .Map(el => Maybe.From(el))
                .ConfigureAwait(false);
        /// <summary>
        /// The read only lets a failing read stop the chain; its contents are ignored, and an empty
        /// list is stored whenever the read succeeds.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> RemoveAllAsync(CancellationToken cancellationToken) => await
            this.DataRepository.GetAsync(cancellationToken).Bind(updatedList =>
                this.DataRepository.AddOrUpdateAsync(new List<TDomainModel>().AsReadOnly(), cancellationToken))
                .ConfigureAwait(false); 
    }
}
