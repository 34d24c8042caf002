/*
 * Two handlers set or clear the confirmation timestamp of a single eccentricity reading. Both
 * choose the AsFound or AsLeft test from the stage in the event. They return without saving when
 * that test, its point or its readings are missing, or when the stored TestId differs from the
 * event's, so events meant for a replaced test are ignored. A reading is matched by its Position
 * against the event's ReadingNo, and the certificate is saved only when a match is found.
 * Confirmation writes the event's timestamp; reset writes DateTimeOffset.MinValue.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Models;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers
{
    public class EccentricityTestReadingConfirmedNotificationHandler
        : UpdateStorageNotificationHandler<TestIndicationConfirmedEvent>
    {
        public EccentricityTestReadingConfirmedNotificationHandler(IStorageRegistry storageRegistration)
            : base(storageRegistration)
        {
        }

        protected override async Task DoUpdateStorage(TestIndicationConfirmedEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            if (storageResolver == null)
                throw new ArgumentNullException(nameof(storageResolver));

            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // Any stage other than AsFound selects the AsLeft test.
            var test = notification.ReadingId.PointId.TestId.Stage == CertificateStage.AsFound
                ? cert.Tests?.AsFound?.Eccentricity
                : cert.Tests?.AsLeft?.Eccentricity;
            // The TestId check ties the event to the test that is stored now, not to one that came
            // earlier.
            if (test?.Point?.Readings == null || test.TestId != notification.ReadingId.PointId.TestId.Id)
                return;
            // Only the first reading with a matching position is changed, and the save happens
            // inside the loop, so no write occurs when nothing matches.
            for (var i = 0; i < test.Point.Readings.Count; i++)
            {
                if (test.Point.Readings[i].Position != notification.ReadingId.ReadingNo)
                    continue;
                test.Point.Readings[i].Indication.TimeStamp = notification.TimeStamp;
                await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
                return;
            }
        }
    }

    public class EccentricityTestReadingConfirmResetNotificationHandler
        : UpdateStorageNotificationHandler<TestIndicationConfirmResetEvent>
    {
        public EccentricityTestReadingConfirmResetNotificationHandler(IStorageRegistry storageRegistry) : base(
            storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(TestIndicationConfirmResetEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            if (storageResolver == null)
                throw new ArgumentNullException(nameof(storageResolver));

            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            var eccentricity = notification.ReadingId.PointId.TestId.Stage == CertificateStage.AsFound
                ? cert.Tests?.AsFound?.Eccentricity
                : cert.Tests?.AsLeft?.Eccentricity;
            if (eccentricity?.Point?.Readings == null || eccentricity.TestId != notification.ReadingId.PointId.TestId.Id)
                return;
            // As in the confirmation handler, only the first reading at this position is affected.
            var readingIndication = eccentricity.Point.Readings.FirstOrDefault(x => x.Position == notification.ReadingId.ReadingNo)?.Indication;
            if (readingIndication == null)
                return;
            
            // MinValue is the stored value for an unconfirmed reading after a reset.
            readingIndication.TimeStamp = DateTimeOffset.MinValue;
            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }
    }
}
