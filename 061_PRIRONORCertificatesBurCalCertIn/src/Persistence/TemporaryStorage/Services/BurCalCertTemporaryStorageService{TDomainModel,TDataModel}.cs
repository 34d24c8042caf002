/*
 * Generic counterpart that fixes the certificate data model as the root storage model but leaves
 * the domain and data model types open, both limited to reference types by the constraints. It
 * adds no behaviour and passes its three dependencies straight to the base.
 */
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Services;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.TemporaryStorage.Services
{
    public class BurCalCertTemporaryStorageService<TDomainModel, TDataModel> :
        TemporaryStorageService<CertificateDataModel, TDomainModel, TDataModel>,
        IBurCalCertTemporaryStorageService<TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
        public BurCalCertTemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory, IStorageRegistry storageRegistry, ITypeMapper typeMapper) : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
        }
    }
}
