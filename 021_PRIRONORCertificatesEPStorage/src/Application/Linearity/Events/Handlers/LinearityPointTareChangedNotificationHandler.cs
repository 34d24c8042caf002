/*
 * Records a linearity point's changed tare in two models: the EP certificate and the audit log.
 * DoUpdateStorage finds the point on the certificate and sets its tare. DoUpdateAudit picks the As
 * Found or As Left linearity-and-sensitivity log from the certificate stage carried in the point
 * identifier, creates that log or the point's entry on first use, and sets the entry's tare. Both
 * methods read the whole model through their resolver, change it in memory, and write it back with
 * Set. Both store the tare in the form returned by ToDisplay.
 */
namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using AuditContracts = Models.Audit;
    using EPStorageModels = Models;
    using InfrastructureContracts = Shared.Infrastructure;
    using PRIRONOR.Certificates.EP.Storage.Extensions;
    using SharedApplicationLinearityEvents = Shared.Application.Linearity.Events;
    using SharedEnumsContracts = Shared.Enums;

    public class LinearityPointTareChangedNotificationHandler :
        UpdateStorageNotificationHandler<SharedApplicationLinearityEvents.LinearityPointTareChangedEvent>
    {
        public LinearityPointTareChangedNotificationHandler(
            InfrastructureContracts.IStorageRegistry storageRegistry) : base(
            storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(
            SharedApplicationLinearityEvents.LinearityPointTareChangedEvent notification,
            InfrastructureContracts.IModelStorageResolver<EPStorageModels.EpCertificate> storageResolver,
            CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var epCertificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // A null result means no matching point; the certificate is still written back
            // unchanged.
            var point = epCertificate.Tests.FindLinearityPoint(notification.PointId);

            if (point != null)
            {
                // This uses the same ToDisplay form as the audit entries below, so both models
                // hold matching text.
                point.Tare = notification.TareValue.ToDisplay();
            }

            await storageResolver.Set(epCertificate, cancellationToken).ConfigureAwait(false);
        }

        protected override async Task DoUpdateAudit(
            SharedApplicationLinearityEvents.LinearityPointTareChangedEvent notification,
            InfrastructureContracts.IModelStorageResolver<AuditContracts.AuditLog> storageResolver,
            CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            // Every branch below edits this loaded instance, and the single Set at the end
            // persists the change.
            var epAuditLog = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // Only AsFound goes to the As Found log. Every other stage value, not just AsLeft,
            // falls through to the As Left branch.
            if (notification.PointId.TestId.Stage == SharedEnumsContracts.CertificateStage.AsFound)
            {
                // On first use the test log is created already holding an entry for this point, so
                // the lookup below finds it. TestId is set only here, so an existing log keeps its
                // first TestId even if a later event carries a different test id.
                if (epAuditLog.LinearityAndSensitivityLogAsFound == null)
                {
                    epAuditLog.LinearityAndSensitivityLogAsFound = new AuditContracts.LinearityAndSensitivityTestLog
                    {
                        TestId = notification.PointId.TestId.Id,
                        PointLogs = new System.Collections.ObjectModel.Collection<AuditContracts.LinearityAndSensitivityPointLog>()
                        {
                            new AuditContracts.LinearityAndSensitivityPointLog() { PointNumber = notification.PointId.PointNo }
                        }
                    };
                }

                // Entries are matched by point number only. Point numbers are assumed unique
                // within one stage's log, and the first match wins.
                var currentPointLog =
                    epAuditLog.LinearityAndSensitivityLogAsFound.PointLogs.FirstOrDefault(x => x.PointNumber == notification.PointId.PointNo);

                // This covers a log that exists but lacks this point. For example, a log created
                // for point 1 with a later event for point 2 gains a second entry here.
                if (currentPointLog == null)
                {
                    currentPointLog = new AuditContracts.LinearityAndSensitivityPointLog() { PointNumber = notification.PointId.PointNo };
                    epAuditLog.LinearityAndSensitivityLogAsFound.PointLogs.Add(currentPointLog);
                }

                currentPointLog.Tare = notification.TareValue.ToDisplay();
            }
            else
            {
                // This mirrors the As Found branch against the As Left log, with the same lazy
                // creation and per-point lookup.
                if (epAuditLog.LinearityAndSensitivityLogAsLeft == null)
                {
                    epAuditLog.LinearityAndSensitivityLogAsLeft = new AuditContracts.LinearityAndSensitivityTestLog
                    {
                        TestId = notification.PointId.TestId.Id,
                        PointLogs = new System.Collections.ObjectModel.Collection<AuditContracts.LinearityAndSensitivityPointLog>()
                        {
                            new AuditContracts.LinearityAndSensitivityPointLog() { PointNumber = notification.PointId.PointNo }
                        }
                    };
                }

                var currentPointLog =
                    epAuditLog.LinearityAndSensitivityLogAsLeft.PointLogs.FirstOrDefault(x => x.PointNumber == notification.PointId.PointNo);

                if (currentPointLog == null)
                {
                    currentPointLog = new AuditContracts.LinearityAndSensitivityPointLog() { PointNumber = notification.PointId.PointNo };
                    epAuditLog.LinearityAndSensitivityLogAsLeft.PointLogs.Add(currentPointLog);
                }

                currentPointLog.Tare = notification.TareValue.ToDisplay();
            }

            // The whole audit log is written back even when only one point's tare changed.
            await storageResolver.Set(epAuditLog, cancellationToken).ConfigureAwait(false);
        }
    }
}
