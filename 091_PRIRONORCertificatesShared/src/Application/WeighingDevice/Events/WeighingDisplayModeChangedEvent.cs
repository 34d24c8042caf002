/*
 * Application event carrying a device's display mode together with a high-resolution value, which
 * is nullable and so may be absent.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events
{
    public record WeighingDisplayModeChangedEvent : IApplicationEvent
    {
        public DeviceDisplayMode DisplayMode { get; init; }
        public Numeric? HighResolutionValue { get; init; }
    }
}
