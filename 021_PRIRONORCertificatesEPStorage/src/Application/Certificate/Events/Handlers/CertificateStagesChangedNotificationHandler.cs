/*
 * Replaces the stages recorded in the stored certificate's test details with the event's stages,
 * mapped from the shared enum to the storage model enum, and saves the result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;
using CertificateStages = PRIRONOR.Certificates.EP.Storage.Models.Common.CertificateStages;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events.Handlers
{
    public class CertificateStagesChangedNotificationHandler : UpdateStorageNotificationHandler<CertificateStagesChangedEvent>
    {
        private readonly IEnumMapper _enumMapper;
        
        public CertificateStagesChangedNotificationHandler(IStorageRegistry storageRegistry, IEnumMapper enumMapper) : base(storageRegistry)
        {
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
        }

        protected override async Task DoUpdateStorage(CertificateStagesChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            // Both the certificate and its Tests object must exist. Unlike the order-number
            // handler, this handler has no null check.
            var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            cert.Tests.StagesPerformed = _enumMapper.Convert<Shared.Enums.CertificateStages, CertificateStages>(notification.Stages);

            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }
    }
}
