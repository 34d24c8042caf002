/*
 * Records a completed indication value for a test load calibration. The reading is stored in the
 * audit entry whose setup ArticleId matches the event. The reading is keyed by Position: a new
 * position adds an IndicationAuditItem, while a known one first copies its current state into
 * Tracking and is then overwritten. The whole certificate is then written back through the given
 * resolver.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.TestLoadCalibration
{
    public sealed class TestLoadCalibrationIndicationValueAuditCompletedHandler : 
        TestLoadCalibrationAuditHandler<TestLoadCalibrationIndicationValueAuditCompleted>
    {
        public TestLoadCalibrationIndicationValueAuditCompletedHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
        {
        }

        public override async Task DoUpdateAudit(TestLoadCalibrationIndicationValueAuditCompleted notification, AwiccCertificate model,
            IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (model == null) throw new ArgumentNullException(nameof(model));
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            // First throws if no calibration entry has the event's ArticleId, so that entry must
            // exist before this runs.
            var testAudit = model.TestExecution.TestLoadCalibration.First(x => x.Setup.ArticleId == notification.ArticleId);

            // Position is the key within one calibration entry's Readings.
            var indicationRecord = testAudit.Readings.FirstOrDefault(x => x.Position == notification.Position);
            if (indicationRecord == null)
            {
                indicationRecord = new IndicationAuditItem
                {
                    Position = notification.Position,
                    Value = notification.OriginalValue.RoundedValue,
                    RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0,
                    Reason = notification.Reason.Name,
                    ConfirmTime = notification.Timestamp

                };

                testAudit.Readings.Add(indicationRecord);
            }
            else
            {
                // The snapshot is taken before any field changes, so Tracking holds the previous
                // value, range, reason and time; moving it later would archive the new values
                // instead.
                indicationRecord.Tracking.Add(indicationRecord.MapToHistorical());
                indicationRecord.Position = notification.Position;
                indicationRecord.Value = notification.OriginalValue.RoundedValue;
                indicationRecord.RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0;
                indicationRecord.Reason = notification.Reason.Name;
                indicationRecord.ConfirmTime = notification.Timestamp;
            }

            // Saves on both paths, whether a reading was added or replaced.
            await resolver.Set(model, cancellationToken).ConfigureAwait(false);
        }
    }
}
