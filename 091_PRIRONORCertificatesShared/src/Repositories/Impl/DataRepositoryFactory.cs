/*
 * Builds DataRepository instances from a type mapper, a domain object cache and a temporary
 * storage service, all supplied once at construction; a null for any of them throws
 * ArgumentNullException.
 */
using System;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public class DataRepositoryFactory<TMainDataModel, TDomainModel, TDataModel> :
        IRepositoryFactory<TMainDataModel, TDomainModel, TDataModel>
        where TMainDataModel : class
        where TDomainModel : class
        where TDataModel : class
    {
        private readonly ITypeMapper _typeMapper;
        private readonly IDataRepositoryCache<TDomainModel> _domainObjectCache;
        private readonly ITemporaryStorageService<TMainDataModel, TDomainModel, TDataModel> _temporaryStorageService;

        public DataRepositoryFactory(
            ITypeMapper typeMapper,
            IDataRepositoryCache<TDomainModel> domainObjectCache,
            ITemporaryStorageService<TMainDataModel, TDomainModel, TDataModel> temporaryStorageService
        )
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainObjectCache = domainObjectCache ?? throw new ArgumentNullException(nameof(domainObjectCache));
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
        }

        /// <summary>
        /// Each call returns a new repository, but every repository from one factory receives the
        /// same three injected instances, so state kept in the cache or the storage service is
        /// shared among them.
        /// </summary>
        public IDataRepository<TMainDataModel, TDomainModel, TDataModel> CreateRepository()
        {
            return new DataRepository<TMainDataModel, TDomainModel, TDataModel>(_domainObjectCache, _typeMapper,
                _temporaryStorageService);
        }
    }
}
