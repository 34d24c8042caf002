using System;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Extensions;

/// <summary>
/// Re-tags generic audit events on the test's indications as static eccentricity audit events
/// carrying the test id (the collect method is not part of the event).
/// </summary>
public static class AuditExtensions
{
    public static StaticEccentricityTest WithAuditEventsInStaticEccentricityContext(
        this StaticEccentricityTest entity,
        StaticTestId testId,
        IndicationCollectMethod indicationCollectMethod)
    {
        if (entity == null)
            throw new ArgumentNullException(nameof(entity));
        if (testId == null)
            throw new ArgumentNullException(nameof(testId));

        // Every indication of the test is visited; an indication with no audit events is left
        // unchanged.
        foreach (var indication in entity.Execution?.Indications ?? Array.Empty<Entities.StaticEccentricityIndication>())
        {
            // ToList snapshots the matching events, because removing and adding events while
            // enumerating DomainEvents directly would change the sequence being read.
            foreach (var auditEvent in indication.DomainEvents.OfType<IndicationValueAuditCompleted>()
                         .Where(x => x is not StaticEccentricityIndicationValueAuditCompleted).ToList())
            {
                var eccentricityEvent = new StaticEccentricityIndicationValueAuditCompleted(testId, auditEvent);

                // Removal comes first so each audit event appears once, in its tagged form only.
                indication.RemoveDomainEvent(auditEvent);
                indication.AddDomainEvent(eccentricityEvent);
            }
        }

        return entity;
    }
}
