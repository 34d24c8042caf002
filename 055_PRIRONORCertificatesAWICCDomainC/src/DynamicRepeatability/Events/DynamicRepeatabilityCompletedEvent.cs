/*
 * Payload-free domain event, derived from DomainEvent, signalling that dynamic repeatability
 * completed.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;

public record DynamicRepeatabilityCompletedEvent : DomainEvent
{
}
