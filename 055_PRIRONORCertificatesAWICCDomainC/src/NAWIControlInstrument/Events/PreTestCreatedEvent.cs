/*
 * Sealed domain event record with no payload; its type alone carries the meaning.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;

public sealed record PreTestCreatedEvent : DomainEvent;
