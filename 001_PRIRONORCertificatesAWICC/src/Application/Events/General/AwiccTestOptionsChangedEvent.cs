/*
 * Notification carrying the certificate stages and the uncertainty-in-use flag together as one
 * change message.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Events.General
{
	public class AwiccTestOptionsChangedEvent : INotification
	{
		public CertificateStages Stages { get; set; }
		public bool IncludeUncertaintyInUse { get; set; }
	}
}
