/*
 * Immutable domain event record pairing one indication's event data with its article id.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;

public sealed record ConfirmedNAWIIndicationChangedEvent(IndicationEventData Indication, string ArticleId) : DomainEvent;
