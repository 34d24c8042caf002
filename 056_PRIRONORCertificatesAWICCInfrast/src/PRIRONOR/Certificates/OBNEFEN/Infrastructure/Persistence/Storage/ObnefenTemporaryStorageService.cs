using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Storage
{
    /// <summary>
    /// Fixes the certificate data model to CertificateDataModel for the base storage service; all
    /// storage behaviour comes from TemporaryStorageService.
    /// </summary>
    public class AwiccTemporaryStorageService : TemporaryStorageService<CertificateDataModel>, IAwiccTemporaryStorageService
    {
        public AwiccTemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory,
            IStorageRegistry storageRegistry,
            ITypeMapper typeMapper) : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }
    }
    
    /// <summary>
    /// Generic variant for one domain/data model pair, still keyed on CertificateDataModel.
    /// Internal, so only this assembly can use it directly, while
    /// IAwiccTemporaryStorageService&lt;TDomainModel, TDataModel&gt; can be exposed.
    /// </summary>
    internal class AwiccTemporaryStorageService<TDomainModel, TDataModel> 
        : TemporaryStorageService<CertificateDataModel, TDomainModel, TDataModel>,
            IAwiccTemporaryStorageService<TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        /// <summary>
        /// Passes the resolver factory, registry and mapper unchanged to the base.
        /// </summary>
        public AwiccTemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory, 
            IStorageRegistry storageRegistry,
            ITypeMapper typeMapper) : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }
    }
}
