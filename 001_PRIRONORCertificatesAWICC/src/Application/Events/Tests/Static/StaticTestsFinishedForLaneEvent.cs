/*
 * Notification naming a lane by its int LaneNo and a stage. It carries no status value.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests.Static
{
	public class StaticTestsFinishedForLaneEvent : INotification
	{
		public int LaneNo { get; set; }
		public CertificateStage Stage { get; set; }
	}
}
