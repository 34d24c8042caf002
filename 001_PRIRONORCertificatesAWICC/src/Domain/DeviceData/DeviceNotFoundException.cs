using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    /// <summary>
    /// The device registry no longer holds the device; it carries the device's id.
    /// </summary>
    [Serializable]
    public class DeviceNotFoundException : DomainModelException
    {
        public DeviceNotFoundException(long deviceId)
            : base($"Device {deviceId} not found")
        {
            DeviceId = deviceId;
        }

        public long DeviceId { get; }
    }
}
