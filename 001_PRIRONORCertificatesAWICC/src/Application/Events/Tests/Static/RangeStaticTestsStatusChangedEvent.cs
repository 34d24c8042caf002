/*
 * Static-test status notification keyed by RangeId and certificate stage; Status is supplied by
 * TestStatusChangedEvent.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static
{
	public class RangeStaticTestsStatusChangedEvent : TestStatusChangedEvent
	{
		public CertificateStage Stage { get; set; }
		public RangeId RangeId { get; set; }
	}
}
