/*
 * Builds data repositories from a type mapper, an entity repository and a temporary storage
 * service, which are checked for null once at construction. Each CreateRepository call returns a
 * new DataRepository wired to those same three instances, so every repository made by one factory
 * shares them.
 */
using System;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories
{
    public class DataRepositoryFactory<TDomainModel, TDataModel> : 
        IRepositoryFactory<TDomainModel, TDataModel>
        where TDomainModel: class
        where TDataModel: class
    {
        private readonly IEntityRepository<TDomainModel> _domainObjectCache;
        private readonly ITemporaryStorageService<TDomainModel, TDataModel> _temporaryStorageService;
        private readonly ITypeMapper _typeMapper;

        public DataRepositoryFactory(ITypeMapper typeMapper, 
            IEntityRepository<TDomainModel> domainObjectCache,
            ITemporaryStorageService<TDomainModel, TDataModel> temporaryStorageService)
        {
            // Null checks here make a missing dependency fail when the factory is built rather
            // than when a repository is first created.
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _domainObjectCache = domainObjectCache ?? throw new ArgumentNullException(nameof(domainObjectCache));
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
        }

        public DataRepository<TDomainModel, TDataModel> CreateRepository()
        {
            return new DataRepository<TDomainModel, TDataModel>(_typeMapper, _domainObjectCache, _temporaryStorageService);
        }
    }

    /// <summary>
    /// The collection repository base above takes this interface in its constructor and passes it
    /// to its own base class.
    /// </summary>
    public interface IRepositoryFactory<TDomainModel, TDataModel> 
        where TDomainModel : class
        where TDataModel : class
    {
        DataRepository<TDomainModel, TDataModel> CreateRepository();
    }
}
