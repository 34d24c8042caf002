/*
 * Handles a suspended certificate with the same three lookups and the same single queue call as
 * the finished and cancelled handlers, passing false for both flags. The certificate and device
 * come from their repositories and the location from the database manager, all before the service
 * document is queued.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.Certificate
{
    public class CertificateSuspendedEventHandler : INotificationHandler<CertificateSuspendedEvent>
    {
        private readonly IArmService _armService;
        private readonly IAwiccRepository _awiccRepository;
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IDatabaseManager _databaseManager;

        public CertificateSuspendedEventHandler(IArmService armService, 
            IAwiccRepository awiccRepository, IAwiccDeviceRepository awiccDeviceRepository, IDatabaseManager databaseManager)
        {
            // Every dependency is checked here, so a null one fails at construction.
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _awiccRepository = awiccRepository ?? throw new ArgumentNullException(nameof(awiccRepository));
            _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
            _databaseManager = databaseManager ?? throw new ArgumentNullException(nameof(databaseManager));
        }

        public async Task Handle(CertificateSuspendedEvent notification, CancellationToken cancellationToken)
        {
            // Both reads run one after the other and resume on the captured context. The call
            // below needs each read to return a record and the certificate to carry an id, since
            // CertificateId.Value throws when it is empty.
            var cert = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
            var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
            
            // Passing false for both flags is what sets this queue entry apart from the finished
            // (true, false) and cancelled (false, true) cases.
            await _armService.SaveServiceDocumentQueueWithAlternateIdAsync(cert.CertificateId.Value, await _databaseManager.GetLocation(cancellationToken).ConfigureAwait(true), 
                false, false, cert.CertificateCode, ServiceTools.Awicc, device.DeviceId, null, cert.ServiceProvider);
        }
    }
}
