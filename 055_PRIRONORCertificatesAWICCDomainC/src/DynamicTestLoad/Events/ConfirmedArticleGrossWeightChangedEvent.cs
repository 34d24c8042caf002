/*
 * Domain event with no payload, so only its type conveys the change.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;

public record ConfirmedArticleGrossWeightChangedEvent : DomainEvent;
