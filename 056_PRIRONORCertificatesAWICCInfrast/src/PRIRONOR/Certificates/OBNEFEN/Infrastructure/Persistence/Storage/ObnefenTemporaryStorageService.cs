using PRIRONOR.Certificates.OBNEFEN.Application.Context.Common.Services;
using PRIRONOR.Certificates.OBNEFEN.Persistence.Models.AnexDemande;
using PRIRONOR.Certificates.OBNEFEN.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.OBNEFEN.Infrastructure.Persistence.Storage
{
    /// <summary>
    /// Fixes the certificate data model to CertificateDataModel for the base storage service; all
    /// storage behaviour comes from TemporaryStorageService.
    /// </summary>
    public class ObnefenTemporaryStorageService : TemporaryStorageService<CertificateDataModel>, IObnefenTemporaryStorageService
    {
        public ObnefenTemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory,
            IStorageRegistry storageRegistry,
            ITypeMapper typeMapper) : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }
    }
    
    /// <summary>
    /// Generic variant for one domain/data model pair, still keyed on CertificateDataModel.
    /// Internal, so only this assembly can use it directly, while
    /// IObnefenTemporaryStorageService&lt;TDomainModel, TDataModel&gt; can be exposed.
    /// </summary>
    internal class ObnefenTemporaryStorageService<TDomainModel, TDataModel> 
        : TemporaryStorageService<CertificateDataModel, TDomainModel, TDataModel>,
            IObnefenTemporaryStorageService<TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        /// <summary>
        /// Passes the resolver factory, registry and mapper unchanged to the base.
        /// </summary>
        public ObnefenTemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory, 
            IStorageRegistry storageRegistry,
            ITypeMapper typeMapper) : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }
    }
}
