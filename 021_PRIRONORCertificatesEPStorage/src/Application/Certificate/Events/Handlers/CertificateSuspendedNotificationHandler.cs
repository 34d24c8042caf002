/*
 * Reads the stored certificate and submits it to the ARM service queue with both flags false,
 * retrying the submission as a whole. Unlike the canceled and finished handlers, it neither
 * changes the certificate nor writes it back to storage.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Core.Utils;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events.Handlers
{
    public class CertificateSuspendedNotificationHandler :
        UpdateStorageNotificationHandler<CertificateSuspendedEvent>
    {
        private readonly IArmService _armService;

        public CertificateSuspendedNotificationHandler(IArmService armService,
            IStorageRegistry storageRegistry) : base(storageRegistry)
        {
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
        }

        protected override async Task DoUpdateStorage(CertificateSuspendedEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            // The certificate is only read here; nothing is written back.
            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // Location, code and device ID are gathered inside the lambda, so each retry reads the
            // location again.
            await Retry.DoAsync(async () =>
            {
                string certificateId = cert.CertificateId;
                string certificateLocation =
                    await storageResolver.GetLocation(cancellationToken).ConfigureAwait(false);
                string certificateCode = cert.Code;
                // Device must be set, because there is no fallback to workflow state here.
                long deviceId = cert.Device.DeviceId;

                await _armService
                    .SaveServiceDocumentQueueWithAlternateIdAsync(certificateId, certificateLocation,
                        false, false, certificateCode, ServiceTools.MtCertEP, deviceId, serviceProvider: cert.ServiceProvider).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }
    }
}
