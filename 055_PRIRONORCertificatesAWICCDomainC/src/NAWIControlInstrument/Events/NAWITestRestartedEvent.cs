/*
 * Domain event record carrying a read-only collection of indication snapshots plus an article id.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;

public record NAWITestRestartedEvent(IReadOnlyCollection<IndicationEventData> Indications, string ArticleId) : DomainEvent;
