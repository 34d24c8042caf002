namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    using System;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    /// <summary>
    /// Base for certificate repositories: gets its inner repository from a factory once and
    /// forwards calls to it, adding the subclass's AdjustDomainModel hook whenever it loads the
    /// object.
    /// </summary>
    public abstract class DataRepositoryBase<TMainDataModel, TDomainModel, TDataModel> : IDataRepositoryBase<TDomainModel>
        where TMainDataModel : class
        where TDomainModel : class
        where TDataModel : class
    {
        private readonly IRepositoryFactory<TMainDataModel, TDomainModel, TDataModel> _repositoryFactory;

        /// <summary>
        /// repo get data from cache or create new domainObject
        /// using the temporaryStorageService if necessary
        /// </summary>
        protected IDataRepository<TMainDataModel, TDomainModel, TDataModel> DataRepository { get; }

        /// <summary>
        /// adjust after loading/mapping a DomainObject to infuse with additional infos e.g. reports etc
        /// </summary>
        protected CustomizationActions<TDomainModel, TDataModel> DefaultCustomizationActions { get; }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="repositoryFactory">Repository factory to create TResponse repository.</param>
        protected DataRepositoryBase(IRepositoryFactory<TMainDataModel, TDomainModel, TDataModel> repositoryFactory)
        {
            _repositoryFactory = repositoryFactory ?? throw new ArgumentNullException(nameof(repositoryFactory));

            // Created once per instance, so every call on this base object shares one repository
            // and cache.
            DataRepository = _repositoryFactory.CreateRepository();
            // Binds the virtual hook in the constructor; an override runs later on load, not
            // during construction, but any fields it reads must be set by the time GetAsync is
            // called.
            DefaultCustomizationActions = new CustomizationActions<TDomainModel, TDataModel>(AdjustDomainModel);
        }

        /// <summary>
        ///  Updates/inserts TResponse entity.
        /// </summary>
        public virtual async Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TDomainModel entity, System.Threading.CancellationToken cancellationToken, bool updateStorage = true, bool waitForStorage = false)
        {
            return await DataRepository.AddOrUpdateAsync(entity, cancellationToken, updateStorage, waitForStorage).ConfigureAwait(false);
        }

        /// <summary>
        ///  Returns wether the entity/certificate already exists.
        /// </summary>
        public virtual async Task<Result<bool, IValidationState>> ExistsAsync(System.Threading.CancellationToken cancellationToken)
        {
            return await DataRepository.TryGetDomainObject(cancellationToken, DefaultCustomizationActions)
                            .Map(domainObj => domainObj != null)
                            .ConfigureAwait(false);
        }

        /// <summary>
        /// Loads domain object from cache or file.
        /// </summary>
        public virtual async Task<Result<TDomainModel, IValidationState>> GetAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Every load path here applies DefaultCustomizationActions, so an object is cached
            // adjusted whichever getter loads it first.
            return await DataRepository.TryGetDomainObject(cancellationToken, DefaultCustomizationActions).ConfigureAwait(false);
        }

        /// <summary>
        /// Loads domain object as Maybe&lt;TResponse&gt; from cache or file.
        /// </summary>
        public virtual async Task<Result<Maybe<TDomainModel>, IValidationState>> GetAsMaybeAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Maybe.From turns a null domain object into an empty Maybe, so "not found" becomes
            // None rather than a failure.
            return await DataRepository.TryGetDomainObject(cancellationToken, DefaultCustomizationActions)
                            .Map(obj => Maybe.From(obj))
                            .ConfigureAwait(false);
        }

        /// <summary>
        /// Get TReadModel property value by from domainObject.
        /// </summary>
        /// <typeparam name="TResult">TResponse result type.</typeparam>
        /// <param name="func">Func to get a property value.Note for global use TModel.SimpleProperyGetter</param>
        /// <returns>Result&lt;TData, IValidationState&gt;</returns>
        public virtual async Task<Result<TResult, IValidationState>> GetPropertyValueAsync<TResult>(Func<TDomainModel, TResult> func, System.Threading.CancellationToken cancellationToken)
        {
            // A null object loaded from empty storage is passed to func, so func has to handle
            // null.
            return await DataRepository.TryGetDomainObject(cancellationToken, DefaultCustomizationActions)
                                .Map(model => func(model))
                                .ConfigureAwait(false);
        }

        /// <summary>
        /// Removes the certificate from the Cache and TemporaryStorage
        /// </summary>
        public virtual async Task RemoveAsync(System.Threading.CancellationToken cancellationToken)
        {
            await DataRepository.RemoveAsync(cancellationToken).ConfigureAwait(false);
        }

        // ReadModel functions

        public virtual async Task<Result<TReadModel, IValidationState>> GetReadModelAsync<TReadModel>(System.Threading.CancellationToken cancellationToken) where TReadModel : class
        {
            return await DataRepository.TryGetDomainObject(cancellationToken, DefaultCustomizationActions).Bind(DataRepository.MapToReadModel<TDomainModel, TReadModel>).ConfigureAwait(false);
        }

        public virtual async Task<Result<Maybe<TReadModel>, IValidationState>> GetReadModelAsMaybeAsync<TReadModel>(System.Threading.CancellationToken cancellationToken) where TReadModel : class
        {
            // A null read model becomes an empty Maybe.
            return await DataRepository.TryGetDomainObject(cancellationToken, DefaultCustomizationActions).Bind(DataRepository.MapToReadModel<TDomainModel, TReadModel>)
                                        .Map(obj => Maybe.From(obj))
                                        .ConfigureAwait(false);
        }

        public virtual async Task<Result<TReadModel, IValidationState>> GetReadModelAsync<TDomainObject, TReadModel>(Func<TDomainModel, TDomainObject> func, System.Threading.CancellationToken cancellationToken) where TReadModel : class
        {
            // func picks a part of the domain object, which is then mapped on its own to
            // TReadModel; a failed load skips both steps.
            return await DataRepository.TryGetDomainObject(cancellationToken, DefaultCustomizationActions)
                                    .Map(model => func(model))
                                    .Bind(DataRepository.MapToReadModel<TDomainObject, TReadModel>)
                                    .ConfigureAwait(false);
        }

        public virtual async Task<Result<Maybe<TReadModel>, IValidationState>> GetReadModelAsMaybeAsync<TDomainObject, TReadModel>(Func<TDomainModel, TDomainObject> func, System.Threading.CancellationToken cancellationToken) where TReadModel : class
        {
            return await GetReadModelAsync<TDomainObject, TReadModel>(func, cancellationToken)
                                    .Map(readModel => Maybe.From(readModel))
                                    .ConfigureAwait(false);
        }

        /// <summary>
        /// Get TReadModel property value by from TReadModel.
        /// </summary>
        /// <typeparam name="TReadModel">TReadModel</typeparam>
        /// <typeparam name="TResult">TResponse result type.</typeparam>
        /// <param name="func">Func to get a property value.Note for global use TModel.SimpleProperyGetter</param>
        /// <returns>Result&lt;TResult, IValidationState&gt;</returns>
        public virtual async Task<Result<TResult, IValidationState>> GetReadModelPropertyValueAsync<TReadModel, TResult>(Func<TReadModel, TResult> func, System.Threading.CancellationToken cancellationToken) where TReadModel : class
        {
            return await DataRepository.TryGetDomainObject(cancellationToken, DefaultCustomizationActions).Bind(DataRepository.MapToReadModel<TDomainModel, TReadModel>)
                                    .Map(readModel => func(readModel))
                                    .ConfigureAwait(false);
        }


        /// <summary>
        /// Default hook does nothing and succeeds; override it to enrich the object after mapping.
        /// A failed result stops the load before the object is cached.
        /// </summary>
        protected virtual Task<Result<Unit, IValidationState>> AdjustDomainModel(TDomainModel domainModel, System.Threading.CancellationToken cancellationToken)
        {
            return Task.FromResult(ValidationStateBuilder.Pure());
        }
    }
}
