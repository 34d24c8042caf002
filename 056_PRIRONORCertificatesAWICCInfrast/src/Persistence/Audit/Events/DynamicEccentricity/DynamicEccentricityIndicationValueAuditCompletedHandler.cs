/*
 * Records a confirmed indication value in the audit copy of a certificate for a dynamic
 * eccentricity test. DoUpdateAudit picks the test audit whose setup matches the notification's
 * test id, then passes the notification to the left or right band method according to IsLeftBand.
 * Each band method keys readings by position: a new position adds a reading, while a known one
 * first pushes its prior state into Tracking and then takes the new values. Both band methods end
 * by handing the whole certificate to the resolver, so the change is stored only after the reading
 * list has been updated in memory.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.DynamicTests;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.DynamicEccentricity
{
    public class DynamicEccentricityIndicationValueAuditCompletedHandler : DynamicEccentricityAuditHandler<DynamicEccentricityIndicationValueAuditCompleted>
    {
        public DynamicEccentricityIndicationValueAuditCompletedHandler(IStorageRegistry storageRegistry, IMethodSelectionReadModelRepository methodSelectionReadModelRepository) :
            base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        /// <summary>
        /// Overrides the base handler's hook; any null argument throws ArgumentNullException before
        /// the certificate is touched.
        /// </summary>
        public override async Task DoUpdateAudit(DynamicEccentricityIndicationValueAuditCompleted notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));

            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            if (resolver == null)
                throw new ArgumentNullException(nameof(resolver));

            // All four setup fields must match: stage name, article, lane and conveyor. First
            // throws InvalidOperationException when no test audit matches, so the event fails
            // instead of creating a test entry; if several match, only the earliest in the list is
            // updated.
            var dynamicEccentricityTestAudit = certificate.TestExecution.DynamicEccentricity.First(x =>
                x.Setup.Stage == notification.TestId.Stage.Name && x.Setup.ArticleId == notification.TestId.ArticleId &&
                x.Setup.LaneNumber == notification.TestId.LaneNumber && x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber);

            if (notification.IsLeftBand)
                await UpdateLeftBand(notification, dynamicEccentricityTestAudit, resolver, certificate, cancellationToken).ConfigureAwait(false);
            else
                await UpdateRightBand(notification, dynamicEccentricityTestAudit, resolver, certificate, cancellationToken).ConfigureAwait(false);
        }

        private static async Task UpdateLeftBand(DynamicEccentricityIndicationValueAuditCompleted notification, DynamicEccentricityTestAudit dynamicEccentricityTestAudit,
            IModelStorageResolver<AwiccCertificate> resolver, AwiccCertificate certificate, CancellationToken cancellationToken)
        {
            // Readings are matched by Position alone, so a repeated position updates the existing
            // reading rather than adding a second one; if the list already holds duplicates, only
            // the first is changed.
            var auditItem = dynamicEccentricityTestAudit.LeftReadings.FirstOrDefault(x => x.Position == notification.Position);
            if (auditItem == null)
            {
                // RangeNumber falls back to 0 when the original value carries no range id, so a
                // value with a null RangeId is stored with RangeNumber 0.
                auditItem = new IndicationAuditItem
                {
                    Position = notification.Position,
                    Value = notification.OriginalValue.RoundedValue,
                    RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0,
                    Reason = notification.Reason.Name,
                    ConfirmTime = notification.Timestamp,
                };
                dynamicEccentricityTestAudit.LeftReadings.Add(auditItem);
            }
            else
            {
                // The history entry is built before any field is overwritten, so it is taken from
                // the reading as it stood; e.g. a reading at position 3 with value 1.2 replaced by
                // 1.5 leaves one Tracking entry made from the 1.2 state, whereas moving this line
                // below the assignments would record the new values.
                auditItem.Tracking.Add(auditItem.MapToHistorical());
                auditItem.Position = notification.Position;
                auditItem.Value = notification.OriginalValue.RoundedValue;
                auditItem.RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0;
                auditItem.Reason = notification.Reason.Name;
                auditItem.ConfirmTime = notification.Timestamp;
            }

            // Passes the whole certificate rather than just the changed reading, so other
            // in-memory edits on the same certificate go to the resolver as well.
            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Mirror of UpdateLeftBand working on RightReadings; a change to one band's mapping needs
        /// the same change here.
        /// </summary>
        private static async Task UpdateRightBand(DynamicEccentricityIndicationValueAuditCompleted notification, DynamicEccentricityTestAudit dynamicEccentricityTestAudit,
            IModelStorageResolver<AwiccCertificate> resolver, AwiccCertificate certificate, CancellationToken cancellationToken)
        {
            var auditItem = dynamicEccentricityTestAudit.RightReadings.FirstOrDefault(x => x.Position == notification.Position);
            if (auditItem == null)
            {
                auditItem = new IndicationAuditItem
                {
                    Position = notification.Position,
                    Value = notification.OriginalValue.RoundedValue,
                    RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0,
                    Reason = notification.Reason.Name,
                    ConfirmTime = notification.Timestamp,
                };
                dynamicEccentricityTestAudit.RightReadings.Add(auditItem);
            }
            else
            {
                auditItem.Tracking.Add(auditItem.MapToHistorical());
                auditItem.Position = notification.Position;
                auditItem.Value = notification.OriginalValue.RoundedValue;
                auditItem.RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0;
                auditItem.Reason = notification.Reason.Name;
                auditItem.ConfirmTime = notification.Timestamp;
            }

            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
