/*
 * A reset event carries several repeatability indications, and each is applied to the test's audit
 * entry that the base handler ensured. Each indication is matched to a reading by position. An
 * unmatched indication adds a new reading, and a matched one has its current state archived into
 * Tracking before being overwritten. Value, range and timestamp come from each indication, while
 * the reason comes once from the event. All changes are saved with a single Set at the end.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.DynamicTests;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.DynamicRepeatability
{
    public sealed class DynamicRepeatabilityIndicationsResetHandler : DynamicRepeatabilityAuditHandler<DynamicRepeatabilityIndicationsResetEvent>
    {
        public DynamicRepeatabilityIndicationsResetHandler(IStorageRegistry storageRegistry, IMethodSelectionReadModelRepository methodSelectionReadModelRepository) : base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        public override async Task DoUpdateAudit(DynamicRepeatabilityIndicationsResetEvent notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            // First relies on the base handler having ensured an entry for this TestId.
            var repeatability = certificate.TestExecution.DynamicRepeatability.First(x =>
                x.Setup.Stage == notification.TestId.Stage.Name &&
                x.Setup.ArticleId == notification.TestId.ArticleId &&
                x.Setup.LaneNumber == notification.TestId.LaneNumber &&
                x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber);

            // An empty Indications collection changes no readings, but the certificate is still
            // saved below.
            foreach (var indication in notification.Indications)
            {
                // The lookup sees readings added earlier in this loop. For example, two
                // indications at position 1 give one reading with the second indication's values,
                // and the first indication's values are kept in Tracking.
                var readingAudit = repeatability.Readings.FirstOrDefault(x => x.Position == indication.Position);

                if (readingAudit == null)
                {
                    readingAudit = new IndicationAuditItem
                    {
                        Position = indication.Position,
                        Value = indication.OriginalValue,
                        RangeNumber = indication.RangeId ?? 0,
                        Reason = notification.Reason.Name,
                        ConfirmTime = indication.Timestamp
                    };

                    repeatability.Readings.Add(readingAudit);
                }
                else
                {
                    // The archive entry is taken before the overwrite, so it preserves the reading
                    // as it was before this indication.
                    readingAudit.Tracking.Add(readingAudit.MapToHistorical());

                    readingAudit.Position = indication.Position;
                    readingAudit.Value = indication.OriginalValue;
                    readingAudit.RangeNumber = indication.RangeId ?? 0;
                    // Every indication in the batch gets the same reason, taken from the event
                    // rather than from the indication.
                    readingAudit.Reason = notification.Reason.Name;
                    readingAudit.ConfirmTime = indication.Timestamp;
                }
            }

            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
