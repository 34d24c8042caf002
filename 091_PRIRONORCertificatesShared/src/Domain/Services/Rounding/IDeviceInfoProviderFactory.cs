/*
 * Gives the IDeviceInfoProvider that answers range, unit and readability queries for one device
 * id.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding
{
    public interface IDeviceInfoProviderFactory
    {
        IDeviceInfoProvider GetInfoProvider(DeviceId deviceId);
    }
}
