using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using System;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Extensions;

/// <summary>
/// Provides extension methods for handling audit event transformations.
/// </summary>
public static class AuditExtensions
{
    /// <summary>
    /// Converts base audit events to TestLoadCalibration context events.
    /// </summary>
    /// <param name="entity">The testLoadCalibration to process.</param>
    /// <param name="articleId">The unique article identifier.</param>
    /// <param name="method">The indication collection method.</param>
    /// <returns>The TestLoadCalibration instance with transformed audit events.</returns>
    public static TestLoadCalibration WithAuditEventsInTestLoadCalibrationContext(
        this TestLoadCalibration entity,
        string articleId,
        IndicationCollectMethod method)
    {
        // Each IndicationValueAuditCompleted is replaced in place by a context event carrying the
        // article id and collect method, so subscribers receive only the calibration-specific
        // version.
        if (entity == null) throw new ArgumentNullException(nameof(entity));

        foreach (var indication in entity.Indications)
        {
            // ToList snapshots the matches because the loop body removes and adds events on the
            // same collection being filtered.
            foreach (var domainEvent in indication.DomainEvents.OfType<IndicationValueAuditCompleted>().ToList())
            {
                var contextEvent = new TestLoadCalibrationIndicationValueAuditCompleted(
                    articleId,
                    method,
                    domainEvent);

                indication.RemoveDomainEvent(domainEvent);
                indication.AddDomainEvent(contextEvent);
            }
        }
        return entity;
    }
}
