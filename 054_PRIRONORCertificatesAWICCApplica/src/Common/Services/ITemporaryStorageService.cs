using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Services
{
  /// <summary>
  /// Typed temporary storage: TDomainModel is written in and TDataModel is read back, so both sides
  /// of a conversion share one storage.
  /// </summary>
  public interface ITemporaryStorageService<TDomainModel, TDataModel> : ITemporaryStorageService
    where TDomainModel : class
    where TDataModel : class
  {
    /// <summary>
    /// Updates the temporary storage with a specific domain model
    /// </summary>
    /// <returns>An awaitable task</returns>
    Task UpdateStorage(TDomainModel domainModel, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the certificate from the temporary storage
    /// </summary>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A completed task containing the temporary data model</returns>
    Task<TDataModel> GetFromStorage(CancellationToken cancellationToken);

    /// <summary>
    /// Get an object from the temporary storage
    /// </summary>
    /// <typeparam name="TDataModelObject">The type of the object you want to get from the temporary storage</typeparam>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A completed task containing the temporary data model</returns>
    Task<TDataModelObject> GetFromStorage<TDataModelObject>(CancellationToken cancellationToken) where TDataModelObject : class;

    /// <summary>
    /// Updates an existing temporary storage file with new certificate data (e.g., Range).
    /// </summary>
    /// <param name="certificateDataModel">The updated certificate data containing the new Range.</param>
    /// <param name="cancellationToken">A cancellation token for async operations.</param>
    /// <returns>An awaitable task.</returns>
    Task UpdateCertificateData(CertificateDataModel certificateDataModel, CancellationToken cancellationToken);
  }

  /// <summary>
  /// Non-generic part used to create or attach a storage before any typed reads or writes happen.
  /// </summary>
  public interface ITemporaryStorageService
  {
    /// <summary>
    /// Registers the initial certificate to the temporary storage
    /// </summary>
    /// <param name="certificateData">The initial certificate</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A completed task</returns>
    Task RegisterStorage(InitialCertificate certificateData, CancellationToken cancellationToken);

    /// <summary>
    /// Registers an existing temporary storage certificate
    /// </summary>
    /// <param name="certificateId">The certificate Id</param>
    /// <param name="certificateCode">The certificate code</param>
    /// <param name="filePath">The file path</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A completed task</returns>
    Task RegisterExistingStorage(string certificateId, string certificateCode, string filePath, CancellationToken cancellationToken);
  }
}
