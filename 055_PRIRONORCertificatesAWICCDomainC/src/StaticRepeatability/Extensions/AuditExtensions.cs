/*
 * Rewraps each generic indication audit event of a static repeatability test as a repeatability
 * audit event that also carries the test id and the collect method, then returns the same test for
 * chaining.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Extensions;

public static class AuditExtensions
{
    public static StaticRepeatabilityTest WithAuditEventsInStaticRepeatabilityContext(
        this StaticRepeatabilityTest entity,
        StaticRepeatabilityTestId testId,
        IndicationCollectMethod indicationCollectMethod)
    {
        // The test and its id must not be null; indicationCollectMethod is not checked and is
        // passed on as given.
        if (entity == null)
            throw new ArgumentNullException(nameof(entity));
        if (testId == null)
            throw new ArgumentNullException(nameof(testId));

        foreach (var indication in entity.Execution.Indications)
        {
            // ToList snapshots the events first, because the loop body removes and adds events on
            // the collection being read.
            foreach (var auditEvent in indication.DomainEvents.OfType<IndicationValueAuditCompleted>().ToList())
            {
                var repeatabilityEvent = new StaticRepeatabilityIndicationValueAuditCompleted(
                    testId, indicationCollectMethod, auditEvent);

                indication.RemoveDomainEvent(auditEvent);
                indication.AddDomainEvent(repeatabilityEvent);
            }
        }

        return entity;
    }
}
