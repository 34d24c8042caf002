/*
 * Storage service that can also read stored data back, either as its declared model type or as any
 * class the caller names.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;

public interface ITemporaryStorageRetrieveService<TDataModel> : ITemporaryStorageService
    where TDataModel : class
{
    Task<TDataModel> GetFromStorage(CancellationToken cancellationToken);

    Task<TDataModelObject> GetFromStorage<TDataModelObject>(CancellationToken cancellationToken)
     where TDataModelObject : class;
}
