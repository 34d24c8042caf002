/*
 * Status-change notification for one conveyor's dynamic tests at one stage, inheriting Status from
 * TestStatusChangedEvent.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests.DynamicTest
{
	public class ConveyorDynamicTestsStatusChangedEvent : TestStatusChangedEvent
	{
		public ConveyorId ConveyorId { get; set; }
		public CertificateStage Stage { get; set; }
	}
}
