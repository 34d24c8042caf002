using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services
{
    /// <summary>
    /// Temporarily holds selected weights for a device until transition to obtaining test points
    /// </summary>
    public interface IDeviceWeightSetStoreService
    {
        void ClearStoreForNextCertificate(DeviceId deviceId);

        /// <summary>
        /// Returns only a flag for the device, not the stored weights.
        /// </summary>
        bool GetStoreForNextCertificate(DeviceId deviceId);
    }
}
