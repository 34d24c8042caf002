/*
 * Records one confirmed static-eccentricity indication in the certificate audit of each storage.
 * The base handler has already ensured that the matching entry exists. This override inserts or
 * updates the reading at the event's position and saves the model through the same resolver.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.Shared.Infrastructure;
using NorreRo.Common.Domain.Common.ValueObjects;


namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.StaticEccentricity
{
    public sealed class StaticEccentricityIndicationValueAuditCompletedHandler
        : StaticEccentricityAuditHandler<StaticEccentricityIndicationValueAuditCompleted>
    {
        public StaticEccentricityIndicationValueAuditCompletedHandler(IStorageRegistry storageRegistry,
                                                                      IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
            : base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        public override async Task DoUpdateAudit(StaticEccentricityIndicationValueAuditCompleted notification, AwiccCertificate model, IModelStorageResolver<AwiccCertificate> resolver,
                                                 CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            // The base handler found or created this entry for the same stage, lane and conveyor
            // just before this call, so First has a match here.
            var eccentricity = model.TestExecution.StaticEccentricity.First(x => x.Setup.Stage == notification.TestId.Stage.Name && x.Setup.LaneNumber == notification.TestId.LaneNumber && x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber);
            // Readings are matched by position; if several share a position, only the first is
            // touched.
            var reading = eccentricity.Readings.FirstOrDefault(x => x.Position == notification.Position);
            if (reading == null)
            {
                // The stored value is the rounded one, and RangeNumber becomes 0 when the original
                // value carries no range.
                reading = new IndicationAuditItem
                {
                    Position = notification.Position,
                    Value = notification.OriginalValue.RoundedValue,
                    RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0,
                    Reason = notification.Reason.Name,
                    ConfirmTime = notification.Timestamp
                };
                eccentricity.Readings.Add(reading);
            }
            else
            {
                // MapToHistorical is called before any field changes, so Tracking receives the
                // reading as it stood before this event.
                reading.Tracking.Add(reading.MapToHistorical());
                // Position is assigned the value it was matched on, so it stays the same.
                reading.Position = notification.Position;
                reading.Value = notification.OriginalValue.RoundedValue;
                reading.RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0;
                reading.Reason = notification.Reason.Name;
                reading.ConfirmTime = notification.Timestamp;
            }

            // A single save covers both the insert and the update branch.
            await resolver.Set(model, cancellationToken).ConfigureAwait(false);
        }
    }
}
