/*
 * Builds BurCalCertDataRepository instances for one domain and data model pair. Each new
 * repository gets the type mapper, cache and temporary storage service that the factory received
 * at construction, so all repositories from one factory share the same cache object. The
 * constructor rejects null dependencies through ThrowIfNull, so CreateRepository never hands nulls
 * on. InstallRepositories registers the factory as transient, so each resolution gets its own
 * factory with its own resolved dependencies.
 */
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Services;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories
{
    public class BurCalCertDataRepositoryFactory<TDomainModel, TDataModel> : IRepositoryFactory<CertificateDataModel, TDomainModel, TDataModel>, IBurCalCertDataRepositoryFactory<TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        private readonly ITypeMapper _typeMapper;
        private readonly IDataRepositoryCache<TDomainModel> _domainObjectCache;
        private readonly IBurCalCertTemporaryStorageService<TDomainModel, TDataModel> _temporaryStorageService;

        public BurCalCertDataRepositoryFactory(ITypeMapper typeMapper, IDataRepositoryCache<TDomainModel> domainObjectCache, IBurCalCertTemporaryStorageService<TDomainModel, TDataModel> temporaryStorageService)
        {
            _typeMapper = typeMapper.ThrowIfNull(nameof(typeMapper));
            _domainObjectCache = domainObjectCache.ThrowIfNull(nameof(domainObjectCache));
            _temporaryStorageService = temporaryStorageService.ThrowIfNull(nameof(temporaryStorageService));
        }

        public IDataRepository<CertificateDataModel, TDomainModel, TDataModel> CreateRepository()
        {
            // A new repository on every call. The BurCalCert temporary storage service is passed
            // where the base repository expects an ITemporaryStorageService over
            // CertificateDataModel.
            return new BurCalCertDataRepository<TDomainModel, TDataModel>(_domainObjectCache, _typeMapper, _temporaryStorageService);
        }
    }
}
