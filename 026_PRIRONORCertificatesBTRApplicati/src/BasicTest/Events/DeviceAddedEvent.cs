/*
 * An application event record that carries only the DeviceId of the device concerned.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Events
{
    public record DeviceAddedEvent : IApplicationEvent
    {
        public DeviceId DeviceId { get; init; }
    }
}
