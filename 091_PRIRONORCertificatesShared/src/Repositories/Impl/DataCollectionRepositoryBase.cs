/*
 * Keeps a collection of identifiable domain objects as one read-only collection inside the
 * inherited DataRepository. Every operation reads the whole collection with TryGetDomainObject,
 * and write operations build a new list and store it back whole with AddOrUpdateAsync. Elements
 * are matched by calling Equals on their Id. A failed read short-circuits the Result chain, so no
 * write follows it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public abstract class DataCollectionRepositoryBase<TMainDataModel, TDomainModel, TDataModel, TKey>
        : DataRepositoryBase<TMainDataModel, ReadOnlyCollection<TDomainModel>, ReadOnlyCollection<TDataModel>>,
            IDataCollectionRepositoryBase<TDomainModel, TKey>
        where TMainDataModel : class
        where TDomainModel : class, IIdentifiable<TKey>
        where TDataModel : class
    {
        protected DataCollectionRepositoryBase(
            IRepositoryFactory<TMainDataModel, ReadOnlyCollection<TDomainModel>, ReadOnlyCollection<TDataModel>> repositoryFactory) :
            base(repositoryFactory)
        {
        }

        /// <summary>
        /// Copies the stored collection, or starts an empty list when none is stored. It then
        /// replaces the first element with the same Id at its position, or appends the entity if
        /// none matches. Example: [A(1), B(2)] with B'(2) becomes [A, B'], while C(3) gives [A, B,
        /// C]. updateStorage is passed through unchanged.
        /// </summary>
        public virtual async Task<Result<Unit, IValidationState>> AddOrUpdateElementAsync(TDomainModel entity,
            CancellationToken cancellationToken, bool updateStorage = true)
        {
            return await DataRepository
               .TryGetDomainObject(cancellationToken)
               .Map(coll => coll == null ? new List<TDomainModel>() : new List<TDomainModel>(coll))
               .Check(list => ValidationStateBuilder
                  .Pure(list.FirstOrDefault(x => x.Id.Equals(entity.Id)))
                  .TapIf(elem => elem == null,
                      _ => list.Add(entity))
                  .TapIf(elem => elem != null,
                      elem =>
                      {
                          var index = list.IndexOf(elem);
                          list[index] = entity;
                      }))
               .Bind(updatedList => DataRepository.AddOrUpdateAsync(updatedList.AsReadOnly(), cancellationToken, updateStorage))
               .ConfigureAwait(false);
        }

        /// <summary>
        /// Replaces the stored collection with the given one without reading or merging it, and
        /// without passing updateStorage.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> AddOrUpdateCollectionAsync(
            ReadOnlyCollection<TDomainModel> domainModels,
            CancellationToken cancellationToken)
        {
            return await DataRepository.AddOrUpdateAsync(domainModels,
                    cancellationToken)
               .ConfigureAwait(false);
        }

        /// <summary>
        /// Yields false when no collection is stored.
        /// </summary>
        public virtual async Task<Result<bool, IValidationState>> ExistsAsync(TKey key,
            CancellationToken cancellationToken)
        {
            return await DataRepository
               .TryGetDomainObject(cancellationToken)
               .Map(coll => coll != null && coll.Any(el => el.Id.Equals(key))
               ).ConfigureAwait(false);
        }

        public virtual async Task<Result<bool, IValidationState>> AnyExistsAsync(
            CancellationToken cancellationToken,
            Func<TDomainModel, bool> filter = null
        )
        {
            // A null filter matches every element, so the result is then true for any non-empty
            // collection and false for an empty or missing one.
            return await DataRepository
               .TryGetDomainObject(cancellationToken)
               .Map(coll => coll?.Any(filter ?? (s => true)) ?? false
               ).ConfigureAwait(false);
        }


        public async Task<Result<ReadOnlyCollection<TDomainModel>, IValidationState>> GetAllAsync(
            CancellationToken cancellationToken)
        {
            return await DataRepository.TryGetDomainObject(cancellationToken)
               .ConfigureAwait(false);
        }

        public virtual async Task<Result<TDomainModel, IValidationState>> GetAsync(TKey key,
            CancellationToken cancellationToken)
        {
            return await DataRepository
               .TryGetDomainObject(cancellationToken)
               .Map(coll =>
                {
                    // A missing collection and a missing key both produce null as the mapped
                    // value.
                    if (coll == null) return default;

                    return coll.FirstOrDefault(el =>
                        el.Id.Equals(key));
                })
               .ConfigureAwait(false);
        }

        public virtual async Task<Result<Unit, IValidationState>>
            RemoveAsync(TKey key, CancellationToken cancellationToken)
        {
            // When no collection is stored, MapIf leaves the value null and CheckIf skips the
            // write, so nothing is stored. Otherwise the filtered list is written back even if no
            // element had the key.
            return await DataRepository.TryGetDomainObject(cancellationToken)
               .MapIf(coll => coll != null,
                    coll => new List<TDomainModel>(coll.Where(c => !c.Id.Equals(key))).AsReadOnly())
               .CheckIf(upd => upd != null,
                    updatedList =>
                        DataRepository.AddOrUpdateAsync(updatedList, cancellationToken)
                   )
               .AsUnit()
               .ConfigureAwait(false);
        }

        public async Task<Result<Maybe<TDomainModel>, IValidationState>> GetAsMaybeAsync(TKey key,
            CancellationToken cancellationToken)
        {
            return await DataRepository.TryGetDomainObject(cancellationToken)
               .Map(
                    coll =>
                    {
                        if (coll == null) return default;

                        return coll.FirstOrDefault(el =>
                            el.Id.Equals(key));
                    }
                )
               .Map(el => Maybe.From(el))
               .ConfigureAwait(false);
        }

        public async Task<Result<Unit, IValidationState>> RemoveAllAsync(CancellationToken cancellationToken)
        {
            return await
                DataRepository.TryGetDomainObject(cancellationToken)
                   .Bind(updatedList =>
                        DataRepository.AddOrUpdateAsync(new List<TDomainModel>().AsReadOnly(), cancellationToken)
                   )
                   .ConfigureAwait(false);
        }
    }
}
