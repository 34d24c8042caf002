/*
 * Keeps one domain object of type TDomainModel in an in-memory cache, backed by file storage that
 * holds it as TDataModel. Reads go to the cache first. On a miss, the data model is loaded from
 * storage, converted with the type mapper and put back into the cache, so the next read is served
 * from memory. Writes replace the cached object and then write storage, while removal clears the
 * cache and nulls the matching property of the stored CertificateDataModel. Read-model variants
 * map the resolved domain object again through the type mapper, and Maybe variants report absence
 * instead of a null value.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories
{
    /// <summary>
    /// Generic over the domain type handed to callers and the data type kept in storage; both must
    /// be reference types so that null can mean "not found" along the read paths.
    /// </summary>
    public class DataRepository<TDomainModel, TDataModel> where TDomainModel : class where TDataModel : class
    {
        /// <summary>
        /// Converts TDataModel to TDomainModel after a storage read, and TDomainModel or its parts
        /// to any requested read model.
        /// </summary>
        private readonly ITypeMapper _typeMapper;
        /// <summary>
        /// In-memory holder for the domain object; it is consulted before storage on every read and
        /// refilled after a storage hit.
        /// </summary>
        private readonly IEntityRepository<TDomainModel> _domainObjectCache;
        /// <summary>
        /// Reads the data model or a whole CertificateDataModel from storage and writes them back;
        /// UpdateStorage is given the domain object itself, not a mapped data model.
        /// </summary>
        private readonly ITemporaryStorageService<TDomainModel, TDataModel> _temporaryStorageService;

        /// <summary>
        /// All three dependencies are required, so a missing one fails at construction rather than
        /// at the first read or write.
        /// </summary>
        public DataRepository(ITypeMapper typeMapper,  // need for conversion to&from File model
            IEntityRepository<TDomainModel> domainObjectCache,
            ITemporaryStorageService<TDomainModel, TDataModel> temporaryStorageService)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainObjectCache = domainObjectCache ?? throw new ArgumentNullException(nameof(domainObjectCache));
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
        }

        public async Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TDomainModel entity, CancellationToken cancellationToken, bool updateStorage = true, bool waitForStorage = false)
        {
            // update repository -
            await _domainObjectCache.RemoveFromRepository(cancellationToken).ConfigureAwait(false);
            // The removal takes no key, so the current cached object is cleared before the new one
            // goes in; this is what turns an add into an add-or-update.
            await _domainObjectCache.AddToRepository(entity, cancellationToken).ConfigureAwait(false);

            // update file storage
            if (updateStorage)
            {
                // The file write is always awaited, whatever waitForStorage says, so it has finished
                // when this method returns, and any exception it throws reaches the caller.
                await _temporaryStorageService.UpdateStorage(entity, cancellationToken).ConfigureAwait(false);
            }

            // Always succeeds; a storage failure throws and never shows up in this result.
            return await Task.FromResult(ValidationStateBuilder.Pure()).ConfigureAwait(false);
        }

        /// <summary>
        /// Clears the cache, then loads the whole certificate from storage and uses reflection to
        /// set to null the first public property whose type is exactly TDataModel. The rest of the
        /// certificate is left as it was and written back. If no property has that type, nothing is
        /// cleared but the certificate is still rewritten.
        /// </summary>
        public async Task RemoveAsync(CancellationToken cancellationToken)
        {
            // remove from cache -
            await _domainObjectCache.RemoveFromRepository(cancellationToken).ConfigureAwait(false);

            // get data model from CertificateDataModel -
            //   U/I always loads obj from file so when we call RemoveSpecificObject we don't want cache
            CertificateDataModel cert = await _temporaryStorageService.GetFromStorage<CertificateDataModel>(cancellationToken).ConfigureAwait(false);

            // set contents of Property to null -
            cert.GetType().GetProperties().Where(x => x.PropertyType == typeof(TDataModel)).FirstOrDefault()?.SetValue(cert, null);

            // update file storage by a specific object -
            await _temporaryStorageService.UpdateCertificateData(cert, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes a caller-supplied whole certificate straight to storage without touching the
        /// cache, so a cached domain object can differ from what was written until it is replaced
        /// or removed.
        /// </summary>
        public async Task UpdateCertificateDataModel(CertificateDataModel certDataModel, CancellationToken cancellationToken)
        {
            await _temporaryStorageService.UpdateCertificateData(certDataModel, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Succeeds with a null value when the cache misses and storage yields null; a failed
        /// storage read comes back as a failure.
        /// </summary>
        internal async Task<Result<TDomainModel, IValidationState>> GetAsync(CancellationToken cancellationToken)
        {
            return await TryGetObject(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Same lookup as GetAsync, but absence comes back as a Maybe with no value instead of
        /// null.
        /// </summary>
        internal async Task<Result<Maybe<TDomainModel>, IValidationState>> GetAsMaybeAsync(CancellationToken cancellationToken)
        {
            return await TryGetObjectAsMaybe(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The mapping runs only on success, and a failed lookup passes its validation state
        /// through unchanged; a null domain object is still handed to the mapper.
        /// </summary>
        internal async Task<Result<TReadModel, IValidationState>> GetAsReadModelAsync<TReadModel>(CancellationToken cancellationToken)
        {
            return await TryGetObject(cancellationToken)
                .Map((domainModel) => _typeMapper.Map<TDomainModel, TReadModel>(domainModel))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Maps only when a value exists, so the mapper never sees null here and an empty lookup
        /// stays empty.
        /// </summary>
        internal async Task<Result<Maybe<TReadModel>, IValidationState>> GetAsReadModelAsMaybeAsync<TReadModel>(CancellationToken cancellationToken)
        {
            return await TryGetObjectAsMaybe(cancellationToken)
                .Map((domainModel) => (domainModel.HasValue) ? (Maybe<TReadModel>) _typeMapper.Map<TDomainModel, TReadModel>(domainModel.Value) : Maybe<TReadModel>.None)
                .ConfigureAwait(false);
        }

        #region Private

        /// <summary>
        /// Example: on the first call the cache yields null, so BindIf reads storage; a data model
        /// found there is mapped, added to the cache and returned, and a second call finds it in
        /// the cache and skips storage. If storage yields null, the result is a null success and
        /// the cache is left as it was.
        /// </summary>
        private async Task<Result<TDomainModel, IValidationState>> TryGetObject(CancellationToken cancellationToken)
        {
            return await TryGetFromRepository(cancellationToken)
                .BindIf(exists => exists == null, async _ =>
                     await TryGetFromFile(cancellationToken)
                     .Map(data => (data != null) ? _typeMapper.Map<TDataModel, TDomainModel>(data) : default(TDomainModel))
                     .TapIf(obj => obj != null, async obj => await _domainObjectCache.AddToRepository(obj, cancellationToken)))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Follows the same cache-then-storage path as TryGetObject, but branches on the Maybe from
        /// the cache; Maybe.From at the end turns a null from storage into an empty Maybe.
        /// </summary>
        private async Task<Result<Maybe<TDomainModel>, IValidationState>> TryGetObjectAsMaybe(CancellationToken cancellationToken)
        {
            return await TryGetFromRepositoryAsMaybe(cancellationToken)
                .Bind(async result =>
                    await result.Match(async some => await Task.FromResult<Result<TDomainModel, IValidationState>>(some),
                    async () =>
                         await TryGetFromFile(cancellationToken)
                         .Map(data => (data != null) ? _typeMapper.Map<TDataModel, TDomainModel>(data) : default(TDomainModel))
                         .TapIf(obj => obj != null, async obj => await _domainObjectCache.AddToRepository(obj, cancellationToken)))
             )
             .Map(obj => Maybe<TDomainModel>.From(obj))
             .ConfigureAwait(false);
        }

        internal async Task<Result<TDomainModel, IValidationState>> TryGetFromRepository(CancellationToken cancellationToken)
        {
            // The out value is filled by the cache call; the returned flag is ignored here and a
            // null value stands for a miss, which the callers test.
            await _domainObjectCache.TryGetFromRepository(out TDomainModel ret, cancellationToken).ConfigureAwait(false);
            return ret;    // convert to Result
        }

        /// <summary>
        /// Turns a cache miss into an empty Maybe; this method never reads storage.
        /// </summary>
        internal async Task<Result<Maybe<TDomainModel>, IValidationState>> TryGetFromRepositoryAsMaybe(CancellationToken cancellationToken)
        {
            await _domainObjectCache.TryGetFromRepository(out TDomainModel ret, cancellationToken).ConfigureAwait(false);
            return ret != null ? Maybe<TDomainModel>.From(ret) : (Maybe<TDomainModel>)Maybe.None;
        }

        /// <summary>
        /// Reads this repository's data model only, with no mapping and no caching.
        /// </summary>
        internal async Task<Result<TDataModel, IValidationState>> TryGetFromFile(CancellationToken cancellationToken)
        {
            return await _temporaryStorageService.GetFromStorage(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads any reference type from the same storage, as RemoveAsync does for the whole
        /// CertificateDataModel.
        /// </summary>
        internal async Task<Result<TDataModelObject, IValidationState>> TryGetFromFile<TDataModelObject>(CancellationToken cancellationToken)
            where TDataModelObject : class
        {
            return await _temporaryStorageService.GetFromStorage<TDataModelObject>(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Looks only at the cache, so an object held in storage is not seen here until a read has
        /// loaded it; the flag the cache returns becomes a successful Result.
        /// </summary>
        public async Task<Result<bool, IValidationState>> ExistsAsync(CancellationToken cancellationToken)
        {
            var exists = await _domainObjectCache.TryGetFromRepository(out TDomainModel ret, cancellationToken).ConfigureAwait(false);
            return exists;    // convert to Result
        }

        /// <summary>
        /// Never produces a failed Result; an exception thrown by the mapper propagates as an
        /// exception, not as a validation state.
        /// </summary>
        internal Result<TReadModel, IValidationState> MapToReadModel<TDomainObject, TReadModel>(TDomainObject domainObject)
            where TReadModel : class
        {
            var model = _typeMapper.Map<TDomainObject, TReadModel>(domainObject);
            return ValidationStateBuilder.Pure(model);
        }
     
        /// <summary>
        /// An empty input yields the default Maybe without calling the mapper; otherwise the mapped
        /// object is wrapped in a Maybe.
        /// </summary>
        internal Result<Maybe<TReadModel>, IValidationState> MapToReadModelAsMaybe<TDomainObject, TReadModel>(Maybe<TDomainObject> maybeDomainObject)
           where TReadModel : class
        {
            Result<Maybe<TReadModel>, IValidationState> retVal = maybeDomainObject
                .Match(obj => Maybe<TReadModel>.From(_typeMapper.Map<TDomainObject, TReadModel>(obj)), () => default(Maybe<TReadModel>));
            return retVal;
        }
        #endregion Private
    }
}
