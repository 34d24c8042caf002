/*
 * Immutable domain event record carrying an article id and that article's nominal gross weight.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;

public sealed record ArticleSelectedInPreTestEvent(string ArticleId, decimal NominalGrossWeight) : DomainEvent;
