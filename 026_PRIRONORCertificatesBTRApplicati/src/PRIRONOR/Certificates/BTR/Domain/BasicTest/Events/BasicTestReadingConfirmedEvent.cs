/*
 * Confirmed-indication event that adds the identifier of the device whose reading was confirmed.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.BasicTest.Events
{
    public record BasicTestReadingConfirmedEvent : TestIndicationConfirmedEvent
    {
        public DeviceId DeviceId { get; init; }
    }
}
