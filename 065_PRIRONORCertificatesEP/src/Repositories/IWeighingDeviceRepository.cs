/*
 * Extends the shared weighing device repository with an asynchronous fetch of the device model,
 * taking an optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;

namespace PRIRONOR.Certificates.EP.Repositories
{
    public interface IWeighingDeviceRepository : Shared.Repositories.IWeighingDeviceRepository
    {
        Task<WeighingDeviceModel> GetDeviceModel(CancellationToken cancellationToken = default);
    }
}
