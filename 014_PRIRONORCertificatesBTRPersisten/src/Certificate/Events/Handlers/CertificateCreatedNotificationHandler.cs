/*
 * Creates the stored model for a newly created BTR certificate and saves it through a storage
 * resolver. Handle fills the model from the event's code, id, sample flag and service provider. It
 * then asks EnsureCertificateStorageModelResolverSet for a resolver. The first resolver already
 * registered for BtrCertificateStorage is used as found. Otherwise the factory builds one from the
 * event's id, code and the new model, and the registry keeps it so later lookups find it. The
 * model is written only once a resolver is in hand.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.BTR.Application.Certificate.Events;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.BTR.Persistence.Certificate.Events.Handlers
{
    public class CertificateCreatedNotificationHandler: INotificationHandler<CertificateCreatedEvent>
    {
        private readonly IStorageRegistry _storageRegistry;
        private readonly IModelStorageResolverFactory _storageResolverFactory;
        private readonly PRIRONOR.Certificates.DDD.Core.Infrastructure.IMachineTimeProvider _machineTimeProvider;

        /// <summary>
        /// Initialize instance
        /// </summary>
        public CertificateCreatedNotificationHandler(IStorageRegistry storageRegistry, IModelStorageResolverFactory storageResolverFactory, PRIRONOR.Certificates.DDD.Core.Infrastructure.IMachineTimeProvider machineTimeProvider)
        {
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            _storageResolverFactory = storageResolverFactory ?? throw new ArgumentNullException(nameof(storageResolverFactory));
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
        }

        public async Task Handle(CertificateCreatedEvent notification, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            // Only these four fields come from the event; all others keep their defaults, and
            // Canceled, for one, is set by the cancel handler.
            var certificate = new BtrCertificateStorage
            {
                Code = notification.CertificateCode,
                CertificateId = notification.CertificateId,
                IsSample = notification.IsSample,
                ServiceProvider = notification.ServiceProvider
            };

            var resolver = await EnsureCertificateStorageModelResolverSet(notification, certificate, cancellationToken).ConfigureAwait(false);

            // Set runs even when the resolver was just built from this same model, so the model is
            // written on both paths.
            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Ensure there's a storage resolver which can handle the certificates storage
        /// </summary>
        private async Task<IModelStorageResolver<BtrCertificateStorage>> EnsureCertificateStorageModelResolverSet(CertificateCreatedEvent notification, BtrCertificateStorage certificate, CancellationToken cancellationToken)
        {
            // Check in registry
            var resolver = _storageRegistry.GetRegisteredResolvers<BtrCertificateStorage>().FirstOrDefault();

            // A registered resolver is picked without regard to the event's id or code, since
            // FirstOrDefault simply takes the first one.
            if(resolver != null)
            {
                return resolver;
            }

            // Create a new resolver
            resolver = await _storageResolverFactory.CreateResolver<BtrCertificateStorage>(notification.CertificateId, notification.CertificateCode, certificate, cancellationToken).ConfigureAwait(false);

            // Register it for future use
            _storageRegistry.RegisterStorage(resolver);

            return resolver;
        }
    }
}
