/*
 * Holds a settable current DeviceId that can be read back or cleared.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services
{
    public interface IDeviceIdSetupProvider
    {
        void SetCurrentDeviceId(DeviceId deviceId);
        DeviceId CurrentDeviceId();
        void Clear();
    }
}
