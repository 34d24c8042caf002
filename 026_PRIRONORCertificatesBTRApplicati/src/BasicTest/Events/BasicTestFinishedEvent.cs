/*
 * An application event record whose only payload is the DeviceId of the device concerned.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Events
{
    public record BasicTestFinishedEvent : IApplicationEvent
    {
        public DeviceId DeviceId { get; init; }
    }
}
