/*
 * Loads and saves specification data of a type that derives from SpecificationData and has a
 * public parameterless constructor. The first form works on the last or current data directly. The
 * keyed form selects data by TKey and only loads it.
 */
using PRIRONOR.Certificates.Common.Models;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Repositories
{
    public interface ISpecDataRepository<T>
        where T : SpecificationData, new()
    {
        Task<T> GetLastSpecificationData(CancellationToken cancellationToken);
        Task<T> LoadLastSpecificationData(int deviceId, string certificateCode, CancellationToken cancellationToken);
        Task SaveCurrentSpecificationData(T specData, CancellationToken cancellationToken);
    }

    public interface ISpecDataRepository<TKey, T>
        where T : SpecificationData, new()
    {
        Task<T> GetLastSpecificationData(TKey key, CancellationToken cancellationToken);
        Task<T> LoadLastSpecificationData(TKey key, int deviceId, string certificateCode, CancellationToken cancellationToken);
    }
}
