/*
 * Abstract notification base whose single Status property is shared by the conveyor, lane, range
 * and article status events.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests
{
    public abstract class TestStatusChangedEvent : INotification
    {
        public TestStatus Status { get; set; }
    }
}
