/*
 * Removes the eccentricity readings named in one event from both the certificate and the audit
 * log. The certificate side keeps the stage's point readings whose Position matches none of the
 * removed ReadingNo values. The audit side deletes, for each removed reading, the first record
 * with that IndicationNumber. The certificate is saved even when no matching point exists. The
 * audit log is not saved when the stage has no eccentricity log.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers
{
    public class EccentricityTestReadingRemovedNotificationHandler : UpdateStorageNotificationHandler<EccentricityTestReadingRemovedEvent>
    {
        public EccentricityTestReadingRemovedNotificationHandler(IStorageRegistry storageRegistration)
            : base(storageRegistration)
        {
        }

        protected override async Task DoUpdateStorage(EccentricityTestReadingRemovedEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            if (storageResolver == null)
                throw new ArgumentNullException(nameof(storageResolver));

            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            var test = notification.PointId.TestId.Stage == CertificateStage.AsFound
                ? cert.Tests?.AsFound?.Eccentricity
                : cert.Tests?.AsLeft?.Eccentricity;
            // As for confirmation, a missing Eccentricity or one replaced by a test with another
            // id is skipped.
            var point = test?.TestId == notification.PointId.TestId.Id ? test.Point : null;

            if (point != null)
            {
                // Builds a new collection instead of removing in place, and drops every reading
                // whose position matches. For example, positions 1, 2 and 3 with reading 2 removed
                // leave 1 and 3.
                point.Readings = new Collection<EccentricityReading>(point.Readings
                    .Where(r => !notification.Readings.Any(d => d.ReadingId.ReadingNo == r.Position))
                    .ToList());
            }

            // Saves whether or not a point was found.
            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Mirrors the removal in the audit log, choosing the AsFound or AsLeft eccentricity log by
        /// stage in the same way.
        /// </summary>
        protected override async Task DoUpdateAudit(EccentricityTestReadingRemovedEvent notification,
            IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            if (storageResolver == null)
                throw new ArgumentNullException(nameof(storageResolver));

            var auditLog = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            var testLog = notification.PointId.TestId.Stage == CertificateStage.AsFound
                ? auditLog.EccentricityLogAsFound
                : auditLog.EccentricityLogAsLeft;
            // With no log for this stage, returns before Set, so nothing is written.
            if (testLog == null)
                return;
            foreach (var reading in notification.Readings)
            {
                // Only the first record per reading number is removed; other records with the same
                // number stay.
                var log = testLog.PointLog.Records.FirstOrDefault(x =>
                    x.IndicationNumber == reading.ReadingId.ReadingNo);
                if (log != null)
                {
                    testLog.PointLog.Records.Remove(log);
                }
            }
            await storageResolver.Set(auditLog, cancellationToken).ConfigureAwait(false);
        }
    }
}
