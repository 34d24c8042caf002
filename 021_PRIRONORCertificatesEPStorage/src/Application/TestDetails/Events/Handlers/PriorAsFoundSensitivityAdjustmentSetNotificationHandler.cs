/*
 * Records the sensitivity adjustment made before the as-found stage, built from the notification's
 * type and note. The certificate is read through the resolver, then changed and written back only
 * when its tests details show the as-found stage as performed. Otherwise the event is dropped
 * without a write.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events.Handlers
{
    public class PriorAsFoundSensitivityAdjustmentSetNotificationHandler : UpdateStorageNotificationHandler<
        PriorAsFoundSensitivityAdjustmentSetEvent>
    {
        public PriorAsFoundSensitivityAdjustmentSetNotificationHandler(IStorageRegistry storageRegistry) : base(
            storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(PriorAsFoundSensitivityAdjustmentSetEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver,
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

            var adjustment = new SensitivityAdjustment
            {
                Note = notification.Note,
                Type = notification.Type
            };

            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // The property pattern requires both Tests and StagesPerformed to be non-null. HasFlag
            // tests a single bit, so a value that combines AsFound with other stages still
            // matches.
            if (certificate.Tests is { StagesPerformed: { } executed } && executed.HasFlag(
                    Models.Common.CertificateStages.AsFound))
            {
                (certificate.Tests.AsFound ??= new()).PriorAdjustment
                    = adjustment;
                await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
