/*
 * Applies a reset of dynamic eccentricity indications to the audit copy of a certificate.
 * DoUpdateAudit finds the test audit whose setup matches the event's test id and passes the event
 * to the left or right band method according to IsLeftBand. Each band method walks the event's
 * Indications and upserts one reading per position: new positions are added, while known ones get
 * a Tracking entry of their prior state before being overwritten. The certificate is stored once,
 * after the whole batch has been applied.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.DynamicTests;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.DynamicEccentricity
{
    public class DynamicEccentricityIndicationsResetHandler : DynamicEccentricityAuditHandler<DynamicEccentricityIndicationsResetEvent>
    {
        public DynamicEccentricityIndicationsResetHandler(IStorageRegistry storageRegistry, IMethodSelectionReadModelRepository methodSelectionReadModelRepository) :
            base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        /// <summary>
        /// Null checks run before any lookup; each null argument throws ArgumentNullException.
        /// </summary>
        public override async Task DoUpdateAudit(DynamicEccentricityIndicationsResetEvent notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));

            if (resolver == null)
                throw new ArgumentNullException(nameof(resolver));

            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            // Uses the same four-field match as the value handler; First throws
            // InvalidOperationException if the test audit is missing, so no reading is written and
            // nothing is stored.
            var dynamicEccentricityTestAudit = certificate.TestExecution.DynamicEccentricity.First(x =>
                x.Setup.Stage == notification.TestId.Stage.Name && x.Setup.ArticleId == notification.TestId.ArticleId &&
                x.Setup.LaneNumber == notification.TestId.LaneNumber && x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber);

            if (notification.IsLeftBand)
                await RestartLeftBand(notification, dynamicEccentricityTestAudit, certificate, resolver, cancellationToken).ConfigureAwait(false);
            else
                await RestartRightBand(notification, dynamicEccentricityTestAudit, certificate, resolver, cancellationToken).ConfigureAwait(false);
        }

        private static async Task RestartLeftBand(DynamicEccentricityIndicationsResetEvent notification, DynamicEccentricityTestAudit dynamicEccentricityTestAudit,
            AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            // Every reading in the batch shares the event's Reason, while position, value, range
            // and timestamp come from each indication. An empty Indications list changes nothing
            // but still reaches the resolver call below.
            foreach (var indication in notification.Indications)
            {
                // Lookup is by position, so two indications with the same position in one batch
                // hit the same reading: the first adds it, and the second adds a Tracking entry
                // built from the first one's values and then overwrites them.
                var audit = dynamicEccentricityTestAudit.LeftReadings.FirstOrDefault(x => x.Position == indication.Position);
                if (audit == null)
                {
                    // Value is taken directly from the indication's OriginalValue, and a missing
                    // RangeId becomes RangeNumber 0; e.g. an indication with RangeId 2 stores 2,
                    // and one with null stores 0.
                    audit = new IndicationAuditItem
                    {
                        Position = indication.Position,
                        Value = indication.OriginalValue,
                        RangeNumber = indication.RangeId ?? 0,
                        Reason = notification.Reason.Name,
                        ConfirmTime = indication.Timestamp,
                    };
                    dynamicEccentricityTestAudit.LeftReadings.Add(audit);
                }
                else
                {
                    // The snapshot precedes the assignments so that the history is built from the
                    // values being replaced.
                    audit.Tracking.Add(audit.MapToHistorical());
                    audit.Position = indication.Position;
                    audit.Value = indication.OriginalValue;
                    audit.RangeNumber = indication.RangeId ?? 0;
                    audit.Reason = notification.Reason.Name;
                    audit.ConfirmTime = indication.Timestamp;
                }
            }

            // There is one store call per event rather than one per indication, so the batch is
            // written together; an exception earlier in the loop means this method stores nothing.
            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Right band counterpart of RestartLeftBand, identical except that it reads from and adds
        /// to RightReadings.
        /// </summary>
        private static async Task RestartRightBand(DynamicEccentricityIndicationsResetEvent notification, DynamicEccentricityTestAudit dynamicEccentricityTestAudit,
            AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            foreach (var indication in notification.Indications)
            {
                var audit = dynamicEccentricityTestAudit.RightReadings.FirstOrDefault(x => x.Position == indication.Position);
                if (audit == null)
                {
                    audit = new IndicationAuditItem
                    {
                        Position = indication.Position,
                        Value = indication.OriginalValue,
                        RangeNumber = indication.RangeId ?? 0,
                        Reason = notification.Reason.Name,
                        ConfirmTime = indication.Timestamp,
                    };
                    dynamicEccentricityTestAudit.RightReadings.Add(audit);
                }
                else
                {
                    audit.Tracking.Add(audit.MapToHistorical());
                    audit.Position = indication.Position;
                    audit.Value = indication.OriginalValue;
                    audit.RangeNumber = indication.RangeId ?? 0;
                    audit.Reason = notification.Reason.Name;
                    audit.ConfirmTime = indication.Timestamp;
                }
            }

            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
