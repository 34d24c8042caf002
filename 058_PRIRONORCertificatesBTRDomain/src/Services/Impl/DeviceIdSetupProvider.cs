using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services.Impl
{
    /// <summary>
    /// The device a running command works on (set by certificate creation while it builds the device's tests);
    /// null when none is set.
    /// </summary>
    public class DeviceIdSetupProvider : IDeviceIdSetupProvider
    {
        private DeviceId _deviceId;

        public void SetCurrentDeviceId(DeviceId deviceId) => _deviceId = deviceId;

        public DeviceId CurrentDeviceId() => _deviceId;

        public void Clear() => _deviceId = null;
    }
}
