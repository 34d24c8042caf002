using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Services
{
  /// <summary>
  /// The AWICC certificate's temporary storage: the shared storage service over the AWICC
  /// certificate data model.
  /// </summary>
  public interface IAwiccTemporaryStorageService : ITemporaryStorageService<CertificateDataModel>
  {
  }

  /// <summary>
  /// Typed access to the AWICC certificate's temporary storage for one domain/data model pair.
  /// </summary>
  public interface IAwiccTemporaryStorageService<TDomainModel, TDataModel> : IAwiccTemporaryStorageService,
    ITemporaryStorageService<CertificateDataModel, TDomainModel, TDataModel>
    where TDomainModel : class
    where TDataModel : class
  {
  }
}
