/*
 * Stores the id of an imported certificate on the certificate being edited. The certificate is
 * read through the resolver, its tests details receive the id, and the whole certificate is
 * written back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events.Handlers
{
    public class ImportedCertificateIdSetNotificationHandler : UpdateStorageNotificationHandler<
        ImportedCertificateIdSetEvent>
    {
        public ImportedCertificateIdSetNotificationHandler(IStorageRegistry storageRegistry) : base(storageRegistry)
        {
        }

        protected override async Task DoUpdateStorage(ImportedCertificateIdSetEvent notification,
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

            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // Tests is not created here, so it must already be set on the stored certificate. A
            // null or empty id is stored as given.
            certificate.Tests.ImportedCertId = notification.ImportedCertificateId;

            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
