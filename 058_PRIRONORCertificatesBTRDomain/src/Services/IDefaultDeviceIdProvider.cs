/*
 * Supplies a DeviceId directly, with no failure result, unlike IDeviceIdProvider.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services
{
    public interface IDefaultDeviceIdProvider
    {
        DeviceId DefaultDeviceId();
    }
}
