/*
 * Loads, caches, writes and clears one domain object, and no call passes any key. Reads try the
 * cache first. Only a successful null from the cache makes them load the data model from temporary
 * storage, map it to the domain model, run an optional adjustment and add it to the cache. Writes
 * go to the cache and then, when asked, to storage. Removal empties the cache, then clears the
 * data-model property inside the stored main model and writes that model back. Read-model methods
 * map the loaded domain object with the same type mapper.
 */
namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using Infrastructure;
    using MediatR;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.TypeMapping;

    /// <summary>
    /// TMainDataModel is the stored model whose TDataModel-typed property RemoveAsync clears.
    /// TDataModel is what storage yields for reads and what the mapper turns into TDomainModel.
    /// </summary>
    public class DataRepository<TMainDataModel, TDomainModel, TDataModel> : IDataRepository<TMainDataModel, TDomainModel, TDataModel>
        where TMainDataModel : class
        where TDomainModel : class
        where TDataModel : class
    {
        /// <summary>
        /// A failed result from this cache ends a read before storage is tried. Only a successful
        /// null result leads to the storage fallback.
        /// </summary>
        private readonly IDataRepositoryCache<TDomainModel> _cache;
        private readonly ITypeMapper _typeMapper;
        private readonly ITemporaryStorageService<TMainDataModel, TDomainModel, TDataModel> _temporaryStorageService;

        /// <summary>
        /// Throws ArgumentNullException for any null dependency, so the methods below never check
        /// them.
        /// </summary>
        public DataRepository(IDataRepositoryCache<TDomainModel> cache, ITypeMapper typeMapper, ITemporaryStorageService<TMainDataModel, TDomainModel, TDataModel> temporaryStorageService)
        {
            _cache = cache ?? throw new ArgumentNullException(nameof(cache));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
        }

        public virtual async Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TDomainModel domainModel, System.Threading.CancellationToken cancellationToken, bool updateStorage = true, bool waitForStorage = false)
        {
            // The cache is updated first, so reads see the new object even when the storage write
            // fails.
            await _cache.AddOrUpdateAsync(domainModel, cancellationToken).ConfigureAwait(false);

            // The storage write is always awaited, whatever waitForStorage says, so it has finished
            // when this method returns and any exception it throws reaches the caller.
            if (updateStorage)
                await _temporaryStorageService.UpdateStorage(domainModel, cancellationToken).ConfigureAwait(false);

            // Always succeeds; only an exception from the cache or the storage write stops it.
            return await Task.FromResult(ValidationStateBuilder.Pure()).ConfigureAwait(false);
        }

        public virtual async Task RemoveAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The cache is emptied before storage, so a storage failure below still leaves the
            // cache empty.
            await _cache.RemoveAsync(cancellationToken).ConfigureAwait(false);

            var mainDataModel = await _temporaryStorageService.GetFromStorage<TMainDataModel>(cancellationToken).ConfigureAwait(false);

            // Matches only a public property declared exactly as TDataModel, not a base or derived
            // type. If several match, only the first that reflection returns is cleared.
            var certDataModelDataProperty = mainDataModel.GetType().GetProperties().Where(x => x.PropertyType == typeof(TDataModel)).FirstOrDefault();
            // With no matching property nothing is cleared, but the model is still written back
            // below.
            certDataModelDataProperty?.SetValue(mainDataModel, null);

            // Without this write-back the cleared property would never reach storage.
            await _temporaryStorageService.UpdateCertificateData(mainDataModel, cancellationToken).ConfigureAwait(false);
        }

        public virtual async Task<Result<TDomainModel, IValidationState>> TryGetDomainObject(System.Threading.CancellationToken cancellationToken, CustomizationActions<TDomainModel, TDataModel> customization = null)
        {
            // On a non-null cache hit the cached object is returned unchanged, and the
            // customization is not run again.
            return await TryGetFromCache(cancellationToken)
                        .BindIf(
                            domainObj => domainObj == null,
                            async cachedObj =>
                            {
                                Func<TDataModel, TDomainModel> mapToModelFunc = (TDataModel data) =>
                                {
                                    // A null data model maps to a null domain model instead of
                                    // calling the mapper.
                                    return data != null ? _typeMapper.Map<TDataModel, TDomainModel>(data) : default(TDomainModel);
                                };

                                Func<TDomainModel, bool> existsCheck = domainModel => domainModel != null;

                                // Example: an empty cache and a stored data model give a mapped
                                // object that is adjusted and then cached. An empty cache and no
                                // stored data give null, which skips the adjustment and still
                                // reaches the cache step.
                                return await ValidationStateBuilder.Pure()
                                            .Bind(_ => TryGetFromFile(cancellationToken))
                                            .Map(mapToModelFunc)
                                            .CheckIf(existsCheck, domainModel => customization?.AdjustDomainModel(domainModel, cancellationToken) ?? Task.FromResult(ValidationStateBuilder.Pure()))
                                            .Check(domainObj => _cache.TryAddAsync(domainObj, cancellationToken));
                            })
                        .ConfigureAwait(false);
        }

        public async Task<Result<TDataModel, IValidationState>> TryGetFromFile(System.Threading.CancellationToken cancellationToken)
        {
            return await _temporaryStorageService
                                    .GetFromStorage(cancellationToken)
                                    .ConfigureAwait(false);
        }

        public async Task<Result<TDataModelObject, IValidationState>> TryGetFromFile<TDataModelObject>(System.Threading.CancellationToken cancellationToken) where TDataModelObject : class
        {
            return await _temporaryStorageService
                    .GetFromStorage<TDataModelObject>(cancellationToken)
                    .ConfigureAwait(false);
        }

        /// <summary>
        /// No customization is passed, so AdjustDomainModel is not applied when this call is the
        /// one that loads from storage.
        /// </summary>
        public async Task<Result<TReadModel, IValidationState>> GetAsReadModelAsync<TReadModel>(System.Threading.CancellationToken cancellationToken)
        {
            return await TryGetDomainObject(cancellationToken)
                            .Map(domainObject => _typeMapper.Map<TDomainModel, TReadModel>(domainObject))
                            .ConfigureAwait(false);
        }

        /// <summary>
        /// Uses no customization. Its result is true only when either the cache or storage yields a
        /// non-null object.
        /// </summary>
        public virtual async Task<Result<bool, IValidationState>> ExistsAsync(System.Threading.CancellationToken cancellationToken)
        {
            return await TryGetFromCache(cancellationToken)
                            .BindIf(
                                domainObj => domainObj == null,
                                async _ =>
                                {
                                    // This reads the cache again before falling back to storage.
                                    return await TryGetDomainObject(cancellationToken)
                                                    .ConfigureAwait(false);
                                })
                            .Check(domainObj => _cache.TryAddAsync(domainObj, cancellationToken))
                            .Map(domainObj => domainObj != null)
                            .ConfigureAwait(false);
        }

        /// <summary>
        /// The mapped object becomes a successful result through the library's implicit conversion.
        /// </summary>
        public Result<TReadModel, IValidationState> MapToReadModel<TDomainObject, TReadModel>(TDomainObject domainObject)
            where TReadModel : class
        {
            return _typeMapper.Map<TDomainObject, TReadModel>(domainObject);
        }

        public Result<Maybe<TReadModel>, IValidationState> MapToReadModelAsMaybe<TDomainObject, TReadModel>(Maybe<TDomainObject> maybeDomainObject)
            where TReadModel : class
        {
            // An empty Maybe stays empty. Maybe.From gives no value when the mapper returns null.
            return maybeDomainObject.Match(
                            obj => Maybe<TReadModel>.From(_typeMapper.Map<TDomainObject, TReadModel>(obj)),
                            () => default(Maybe<TReadModel>));
        }

        public TDomainModel MapToDomainModel(TDataModel dataModel)
        {
            return _typeMapper.Map<TDataModel, TDomainModel>(dataModel);
        }

        /// <summary>
        /// Writes the main model straight to storage without touching the cache, so a cached domain
        /// object is not refreshed by this call.
        /// </summary>
        public async Task UpdateCertificateDataModel(TMainDataModel certDataModel, System.Threading.CancellationToken cancellationToken)
        {
            await _temporaryStorageService.UpdateCertificateData(certDataModel, cancellationToken)
                                .ConfigureAwait(false);
        }

        public Task<Result<TDomainModel, IValidationState>> TryGetFromCache(System.Threading.CancellationToken cancellationToken)
        {
            return _cache.TryGetAsync(cancellationToken);
        }
    }
}
