using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Services
{
    /// <summary>
    /// The BurCalCert certificate's temporary storage: the shared storage service over the BurCalCert
    /// certificate data model.
    /// </summary>
    public interface IBurCalCertTemporaryStorageService : ITemporaryStorageService<CertificateDataModel>
    {
    }

    /// <summary>
    /// Typed access to the BurCalCert certificate's temporary storage for one domain/data model pair.
    /// </summary>
    public interface IBurCalCertTemporaryStorageService<TDomainModel, TDataModel> : ITemporaryStorageService<CertificateDataModel, TDomainModel, TDataModel>
        where TDomainModel : class
        where TDataModel : class
    {
    }
}
