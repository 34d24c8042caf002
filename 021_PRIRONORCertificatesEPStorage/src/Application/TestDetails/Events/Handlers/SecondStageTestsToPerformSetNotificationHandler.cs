/*
 * Marks the start of the second calibration stage. It writes the stage's calibration date to the
 * certificate's as-left execution, creating that execution if it is absent, then stores the
 * certificate back through the resolver.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events.Handlers
{
    public class SecondStageTestsToPerformSetNotificationHandler : UpdateStorageNotificationHandler<
        SecondStageTestsToPerformSetEvent>
    {
        public SecondStageTestsToPerformSetNotificationHandler(IStorageRegistry storageRegistry) : base(
            storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(SecondStageTestsToPerformSetEvent notification,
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

            // Tests must already exist on the stored certificate, since only the as-left execution
            // is created when missing. Any other as-left data already present is kept.
            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            (certificate.Tests.AsLeft ??= new()).CalibDate
                = notification.StageCalibrationDate;
            
            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
