/*
 * Writes a fresh EpCertificate built from the creation event into the resolver's storage. The
 * model takes the ID, sample flag, service provider and first code from the event. It is stamped
 * with the current machine time, and the event's stages are mapped to the storage model's stage
 * enum. Unlike the other handlers here, it does not read the stored certificate first, so no
 * earlier field values are carried into what is written.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Infrastructure;
using CertificateStages = PRIRONOR.Certificates.Shared.Enums.CertificateStages;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events.Handlers
{
    public class CertificateCreatedNotificationHandler : UpdateStorageNotificationHandler<CertificateCreatedEvent>
    {
        private readonly IMachineTimeProvider _machineTimeProvider;
        private readonly IEnumMapper _enumMapper;

        public CertificateCreatedNotificationHandler(IStorageRegistry storageRegistry,
            IMachineTimeProvider machineTimeProvider, IEnumMapper enumMapper) : base(
            storageRegistry)
        {
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
        }

        protected override async Task DoUpdateStorage(CertificateCreatedEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            // A new model is built rather than the stored one being updated, so values not set
            // here are left at the EpCertificate defaults.
            var cert = new EpCertificate
            {
                Code = notification.CertificateCodes.FirstOrDefault(),
                CertificateId = notification.CertificateId,
                IsSample = notification.IsSample,
                ServiceProvider = notification.ServiceProvider,
                Created = _machineTimeProvider.GetCurrentDateTime(),
                Tests = new TestsDetails
                {
                    StagesPerformed = _enumMapper.Convert<CertificateStages, Models.Common.CertificateStages>(
                        notification.CertificateStages)
                }
            };
            await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);
        }
    }
}
