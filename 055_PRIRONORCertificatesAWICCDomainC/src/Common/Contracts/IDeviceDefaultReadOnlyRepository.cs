/*
 * Read-only contract that returns the device settings read model directly, not wrapped in a Result
 * or Maybe.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Contracts
{
    public interface IDeviceDefaultReadOnlyRepository
    {
        Task<DeviceSettingsReadModel> GetDeviceSettings(CancellationToken cancellationToken);
    }
}
