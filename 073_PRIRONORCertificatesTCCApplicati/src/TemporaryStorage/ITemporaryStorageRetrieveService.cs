/*
 * Extends the storage registration contract with reads of the stored data, returned either as the
 * interface's class type or as another class type chosen per call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.TemporaryStorage
{
    public interface ITemporaryStorageRetrieveService<TDataModel> : ITemporaryStorageService where TDataModel : class
    {
        Task<TDataModel> GetFromStorage(CancellationToken cancellationToken);

        Task<TDataModelObject> GetFromStorage<TDataModelObject>(CancellationToken cancellationToken) where TDataModelObject : class;
    }
}
