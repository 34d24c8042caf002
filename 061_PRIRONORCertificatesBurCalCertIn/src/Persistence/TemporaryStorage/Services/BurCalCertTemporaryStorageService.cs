/*
 * Binds the temporary storage service to the certificate data model of this certificate type and
 * exposes it under its own service interface. All behaviour comes from the base class. The
 * constructor only forwards the resolver factory, the storage registry and the type mapper.
 */
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Services;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.TemporaryStorage.Services
{
    /// <summary>
    /// Service for managing calibration certificate temporary storage.
    /// </summary>
    public class BurCalCertTemporaryStorageService : TemporaryStorageService<CertificateDataModel>, IBurCalCertTemporaryStorageService
    {
        public BurCalCertTemporaryStorageService(IModelStorageResolverFactory modelStorageResolverFactory, IStorageRegistry storageRegistry, ITypeMapper typeMapper)
            : base(modelStorageResolverFactory, storageRegistry, typeMapper)
        {
            
        }
    }
}
