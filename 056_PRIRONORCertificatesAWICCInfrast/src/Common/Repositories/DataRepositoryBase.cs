/*
 * Gives domain-specific repositories a base that implements IDataRepositoryBase by forwarding
 * every call to one DataRepository, which the injected factory builds at construction. Each member
 * is virtual, so a subclass can override a single operation while keeping the cache-then-storage
 * behaviour of the shared instance. The projection overloads first resolve the domain object
 * through GetAsync or GetAsMaybeAsync, then apply a caller-supplied function and map its result to
 * a read model. A read model can therefore be built from a part of the domain object rather than
 * the whole.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories
{
    /// <summary>
    /// TDataModel only selects the factory and DataRepository types; the public operations deal in
    /// TDomainModel alone.
    /// </summary>
    public abstract class DataRepositoryBase<TDomainModel, TDataModel> : IDataRepositoryBase<TDomainModel>
       where TDomainModel : class
       where TDataModel : class
    {
        #region Properties

        /// <summary>
        /// Created once per instance and never replaced; subclasses reach the cache and storage
        /// through it.
        /// </summary>
        protected DataRepository<TDomainModel, TDataModel> DataRepository { get; }

        #endregion Properties

        protected DataRepositoryBase(
            IRepositoryFactory<TDomainModel, TDataModel> repositoryFactory)
        {
            // A null factory throws before CreateRepository can be attempted.
            if (repositoryFactory == null)
                throw new ArgumentNullException(nameof(repositoryFactory));

            DataRepository = repositoryFactory.CreateRepository();
        }

        /// <summary>
        /// Arguments pass through unchanged, and the defaults here match those in DataRepository,
        /// so callers that omit them get the same behaviour either way.
        /// </summary>
        public virtual async Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TDomainModel entity, CancellationToken cancellationToken, bool updateStorage = true, bool waitForStorage = false)
        {
            return await DataRepository.AddOrUpdateAsync(entity, cancellationToken, updateStorage, waitForStorage).ConfigureAwait(false);
        }
     
        /// <summary>
        /// Answers from the cache only, so an object that is only in storage is not seen until it
        /// has been read.
        /// </summary>
        public virtual async Task<Result<bool, IValidationState>> ExistsAsync(CancellationToken cancellationToken)
        {
            return await DataRepository.ExistsAsync(cancellationToken).ConfigureAwait(false);
        }

        public virtual async Task<Result<TDomainModel, IValidationState>> GetAsync(CancellationToken cancellationToken)
        {
            return await DataRepository.GetAsync(cancellationToken).ConfigureAwait(false);
        }

        public virtual async Task<Result<Maybe<TDomainModel>, IValidationState>> GetAsMaybeAsync(CancellationToken cancellationToken)
        {
            return await DataRepository.GetAsMaybeAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// func runs only after a successful load and receives the domain object, which can be null
        /// when nothing is stored; its return value becomes the Result value.
        /// </summary>
        public virtual async Task<Result<TResult, IValidationState>> GetPropertyValueAsync<TResult>(Func<TDomainModel, TResult> func, CancellationToken cancellationToken)
        {
            return await DataRepository.GetAsync(cancellationToken)
                .Map(model => func(model))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Clears the cache and this repository's part of the stored certificate.
        /// </summary>
        public virtual async Task RemoveAsync(CancellationToken cancellationToken)
        {
            await DataRepository.RemoveAsync(cancellationToken).ConfigureAwait(false);
        }

        public virtual async Task<Result<TReadModel, IValidationState>> GetReadModelAsync<TReadModel>(CancellationToken cancellationToken)
            where TReadModel : class
        {
            return await DataRepository.GetAsReadModelAsync<TReadModel>(cancellationToken).ConfigureAwait(false);
        }

        public virtual async Task<Result<Maybe<TReadModel>, IValidationState>> GetReadModelAsMaybeAsync<TReadModel>(CancellationToken cancellationToken)
            where TReadModel : class
        {
            return await DataRepository.GetAsReadModelAsMaybeAsync<TReadModel>(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets a ReadModel
        /// </summary>
        /// <typeparam name="TDomainObject">Coould be the DomainModel itself, or it could be an object(s) in a DomainModel</typeparam>
        /// <param name="func">Creates from a DomainModel the required object to map to the ReadModel</param>
        public virtual async Task<Result<TReadModel, IValidationState>> GetReadModelAsync<TDomainObject, TReadModel>(Func<TDomainModel, TDomainObject> func, CancellationToken cancellationToken)
            where TReadModel : class
        {
            // Example: with func = m => m.Part, the domain object is loaded, Part is taken from it
            // and then mapped to TReadModel; a failed load skips both steps and keeps its
            // validation state.
            return await DataRepository.GetAsync(cancellationToken)
                .Map(model => func(model))
                .Bind(domainObject => DataRepository.MapToReadModel<TDomainObject, TReadModel>(domainObject))
                .ConfigureAwait(false);
        }

        public virtual async Task<Result<Maybe<TReadModel>, IValidationState>> GetReadModelAsMaybeAsync<TDomainObject, TReadModel>(Func<TDomainModel, TDomainObject> func, CancellationToken cancellationToken)
            where TReadModel : class
        {
            // When no domain object exists, neither func nor the mapper is called, and the default
            // value of the Result type is returned.
            return await DataRepository.GetAsMaybeAsync(cancellationToken)
                    .Bind(maybe => maybe.Match(
                        domainObject => DataRepository.MapToReadModelAsMaybe<TDomainObject, TReadModel>(func(domainObject)),
                        () => default(Result<Maybe<TReadModel>, IValidationState>)))
                    .ConfigureAwait(false);
        }

        public virtual async Task<Result<TResult, IValidationState>> GetReadModelPropertyValueAsync<TReadModel, TResult>(Func<TReadModel, TResult> func, CancellationToken cancellationToken) where TReadModel: class
        {
            // Maps the whole domain object to TReadModel first, then reads a value from that read
            // model; a failed load skips func.
            return await DataRepository.GetAsReadModelAsync<TReadModel>(cancellationToken)
                .Map(readModel => func(readModel))
                .ConfigureAwait(false);
        }
    }
}
