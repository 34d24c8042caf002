/*
 * Notification holding two separate statuses, as-found and as-left dynamic tests, without deriving
 * from TestStatusChangedEvent.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests.DynamicTest
{
	public class DynamicTestsStatusChanged : INotification
	{
		public TestStatus AsFoundDynamicTestsStatus { get; set; }
		public TestStatus AsLeftDynamicTestsStatus { get; set; }
	}
}
