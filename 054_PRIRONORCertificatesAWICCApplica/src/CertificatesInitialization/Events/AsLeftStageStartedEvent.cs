/*
 * Empty application event record whose type alone is the message, since it carries no data.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Events;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;

public record AsLeftStageStartedEvent : IApplicationEvent
{
}
