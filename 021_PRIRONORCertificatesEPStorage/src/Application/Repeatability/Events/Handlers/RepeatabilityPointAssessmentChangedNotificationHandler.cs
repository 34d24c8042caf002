/*
 * Keeps the stored EP certificate in step with a repeatability point's new assessment. The
 * certificate is read through the storage resolver, and the repeatability test whose id matches
 * the point's test id gets the display form of the assessment and the rule 41d flag. The
 * certificate is then written back through the same resolver.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers
{
    public class RepeatabilityPointAssessmentChangedNotificationHandler : UpdateStorageNotificationHandler<RepeatabilityPointAssessmentChangedEvent>
    {
        public RepeatabilityPointAssessmentChangedNotificationHandler(IStorageRegistry storageRegistry) : base(storageRegistry) { }

        protected override async Task DoUpdateStorage(RepeatabilityPointAssessmentChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new System.ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new System.ArgumentNullException(nameof(storageResolver));
            }

            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // The lookup uses only the test id in the point id, so the point number plays no part
            // in choosing the test.
            var repeatability = certificate.Tests.FindRepeatabilityTest(notification.PointId.TestId);
            if (repeatability != null)
            {
                repeatability.Point.Assessment = notification.Assessment.ToDisplay();
                repeatability.Point.IsRule41dApplied = notification.Rule41dApplied;
            }

            // Set runs even when no test matched, so the certificate is then written back exactly
            // as it was read.
            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
