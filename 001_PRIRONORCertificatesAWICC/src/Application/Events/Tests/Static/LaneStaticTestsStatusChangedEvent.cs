/*
 * Lane-level static-test status notification: a stage plus an int LaneNo, with Status inherited
 * from the base class.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static
{
	public class LaneStaticTestsStatusChangedEvent : TestStatusChangedEvent
	{
		public CertificateStage Stage { get; set; }
		public int LaneNo { get; set; }
	}
}
