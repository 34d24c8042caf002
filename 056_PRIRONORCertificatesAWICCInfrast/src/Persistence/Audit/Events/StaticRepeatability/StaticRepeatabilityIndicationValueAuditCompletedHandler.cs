/*
 * Records one confirmed static-repeatability indication in each storage's certificate audit. The
 * entry is found by stage, lane, conveyor and range number, so one lane and conveyor can hold a
 * separate entry for each range. Within that entry the reading at the event's position is inserted
 * or updated, and the model is saved through the same resolver.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.Shared.Infrastructure;
using NorreRo.Common.Domain.Common.ValueObjects;


namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.StaticRepeatability
{
    public class StaticRepeatabilityIndicationValueAuditCompletedHandler
        : StaticRepeatabilityAuditHandler<StaticRepeatabilityIndicationValueAuditCompleted>
    {
        public StaticRepeatabilityIndicationValueAuditCompletedHandler(IStorageRegistry storageRegistry,
                                                                       IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
            : base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        public override async Task DoUpdateAudit(StaticRepeatabilityIndicationValueAuditCompleted notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver,
                                                 CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            // First throws InvalidOperationException when nothing matches, so an entry with this
            // exact key must already be in the certificate. For example, if only range 1 exists
            // for lane 1 and conveyor 2, an event for range 2 throws here.
            var repeatability = certificate.TestExecution.StaticRepeatability.First(x => x.Setup.Stage == notification.TestId.Stage.Name && x.Setup.LaneNumber == notification.TestId.LaneNumber && x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber && x.Setup.RangeNo == notification.TestId.RangeNo);
            // Readings are matched by position; only the first reading at that position is
            // considered.
            var reading = repeatability.Readings.FirstOrDefault(x => x.Position == notification.Position);
            if (reading == null)
            {
                // The rounded value is stored, and RangeNumber falls back to 0 when the original
                // value has no range.
                reading = new IndicationAuditItem
                {
                    Position = notification.Position,
                    Value = notification.OriginalValue.RoundedValue,
                    RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0,
                    Reason = notification.Reason.Name,
                    ConfirmTime = notification.Timestamp
                };
                repeatability.Readings.Add(reading);
            }
            else
            {
                // Called before the fields are overwritten, so Tracking keeps the reading's state
                // from before this event.
                reading.Tracking.Add(reading.MapToHistorical());
                reading.Position = notification.Position;
                reading.Value = notification.OriginalValue.RoundedValue;
                reading.RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0;
                reading.Reason = notification.Reason.Name;
                reading.ConfirmTime = notification.Timestamp;
            }

            // A single save covers both the new-reading and the updated-reading case.
            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
