using System.Threading;
using System.Threading.Tasks;

using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;

/// <summary>
/// Provides sending updates to the backend
/// </summary>
public interface ITemporaryStorageUpdateService
{
    /// <summary>
    /// Changes data on the storage backend
    /// </summary>
    /// <param name="certificateDataModel">changes data model</param>
    /// <param name="cancellationToken">cancellationToken</param>
    Task UpdateCertificateData(CertificateDataModel certificateDataModel, CancellationToken cancellationToken);

    /// <summary>
    /// Persists domain model to the storage
    /// </summary>
    /// <param name="domainModel">aggregate, view model</param>
    /// <param name="cancellationToken">cancellationToken</param>
    Task UpdateStorage<TDomainModel>(TDomainModel domainModel, CancellationToken cancellationToken) where TDomainModel : class;
}
