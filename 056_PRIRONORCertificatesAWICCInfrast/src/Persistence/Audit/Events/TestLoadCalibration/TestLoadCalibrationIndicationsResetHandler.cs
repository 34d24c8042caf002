/*
 * Rewrites a set of indication readings after a test load calibration restart event. It works on
 * the calibration entry whose setup ArticleId matches the event. Each indication in the event is
 * upserted by Position in that entry's Readings. An existing reading is archived to Tracking
 * before it is overwritten. Every reading gets the event's single Reason, but each keeps its own
 * value, range and timestamp. One save at the end persists all changes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.TestLoadCalibration
{
    public sealed class TestLoadCalibrationIndicationsResetHandler : 
        TestLoadCalibrationAuditHandler<TestLoadCalibrationIndicationRestartEvent>
    {
        public TestLoadCalibrationIndicationsResetHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
        {
        }

        public override async Task DoUpdateAudit(TestLoadCalibrationIndicationRestartEvent notification, AwiccCertificate model,
            IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            // First throws if no calibration entry matches the ArticleId, and no reading is
            // changed in that case.
            var auditRecord = model.TestExecution.TestLoadCalibration.First(x => x.Setup.ArticleId == notification.ArticleId);

            // An empty Indications list changes nothing, yet the model is still saved.
            foreach (var indication in notification.Indications)
            {
                // Readings added earlier in this loop are found too. If two indications share a
                // position, the second archives the first one's values to Tracking and then
                // replaces them.
                var indicationRecord = auditRecord.Readings.FirstOrDefault(x => x.Position == indication.Position);

                if (indicationRecord == null)
                {
                    indicationRecord = new IndicationAuditItem
                    {
                        Position = indication.Position,
                        Value = indication.OriginalValue,
                        RangeNumber = indication.RangeId.GetValueOrDefault(),
                        Reason = notification.Reason.Name,
                        ConfirmTime = indication.Timestamp
                    };

                    auditRecord.Readings.Add(indicationRecord);
                }
                else
                {
                    // The archive is taken before the overwrite, so the history keeps the values
                    // from before the restart.
                    indicationRecord.Tracking.Add(indicationRecord.MapToHistorical());
                    indicationRecord.Position = indication.Position;
                    indicationRecord.Value = indication.OriginalValue;
                    indicationRecord.RangeNumber = indication.RangeId.GetValueOrDefault();
                    indicationRecord.Reason = notification.Reason.Name;
                    indicationRecord.ConfirmTime = indication.Timestamp;
                }
            }

            // A single write after the loop, so either all of the indications are saved or none
            // are.
            await resolver.Set(model, cancellationToken).ConfigureAwait(false);
        }
    }
}
