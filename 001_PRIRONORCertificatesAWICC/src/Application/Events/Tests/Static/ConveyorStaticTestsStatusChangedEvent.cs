/*
 * Notification of one conveyor's static-test status at a stage, with the Status property inherited
 * from TestStatusChangedEvent.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static
{
	public class ConveyorStaticTestsStatusChangedEvent : TestStatusChangedEvent
	{
		public CertificateStage Stage { get; set; }
		public ConveyorId ConveyorId { get; set; }
	}
}
