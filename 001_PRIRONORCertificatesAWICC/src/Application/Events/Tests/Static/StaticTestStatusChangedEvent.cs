/*
 * Notification bundling three separate statuses: external scale tests, as-found static tests and
 * as-left static tests. It does not derive from TestStatusChangedEvent.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static
{
    public class StaticTestStatusChangedEvent : INotification
    {
        public TestStatus ExternalScaleTestsStatus { get; set; }
        public TestStatus AsFoundStaticTestsStatus { get; set; }
        public TestStatus AsLeftStaticTestsStatus { get; set; }
    }
}
