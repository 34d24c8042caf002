/*
 * Declares asynchronous cache registration, with the cached type given as the interface's type
 * parameter.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Services
{
    public interface IEquipmentCache<T>
    {
        Task RegisterCache(CancellationToken cancellationToken);
    }
}
