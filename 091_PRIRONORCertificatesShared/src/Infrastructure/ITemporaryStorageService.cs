/*
 * Declares per-certificate temporary storage at two levels. The one-parameter interface registers
 * storage for a certificate id and code, either new or from an existing file path. The
 * three-parameter interface adds reading and updating the stored models.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;


namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    public interface ITemporaryStorageService<TMainDataModel>
        where TMainDataModel : class
    {
        Task RegisterStorage(string certificateId, string certificateCode, CancellationToken cancellationToken);

        Task RegisterExistingStorage(string certificateId, string certificateCode, string filePath, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Extends the base interface, so any implementation must also provide both registration
    /// methods; TDomainModel is the type written and TDataModel the type read back.
    /// </summary>
    public interface ITemporaryStorageService<TMainDataModel, TDomainModel, TDataModel> : ITemporaryStorageService<TMainDataModel>
        where TMainDataModel : class
        where TDomainModel : class
        where TDataModel : class
    {
        Task UpdateStorage(TDomainModel domainModel, CancellationToken cancellationToken);

        Task<TDataModel> GetFromStorage(CancellationToken cancellationToken);

        /// <summary>
        /// Generic overload that returns the stored data as a reference type the caller chooses.
        /// </summary>
        Task<TDataModelObject> GetFromStorage<TDataModelObject>(CancellationToken cancellationToken) where TDataModelObject : class;

        Task UpdateCertificateData(TMainDataModel certificateDataModel, CancellationToken cancellationToken);
    }
}
