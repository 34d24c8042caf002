/*
 * Handles a finished certificate by loading the stored certificate and device and queuing a
 * service document through the ARM service with the location from the database manager. It runs
 * the same steps as the cancelled and suspended handlers and differs only in the two flags it
 * passes.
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
    public class CertificateFinishedEventHandler : INotificationHandler<CertificateFinishedEvent>
    {
        private readonly IArmService _armService;
        private readonly IAwiccRepository _awiccRepository;
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IDatabaseManager _databaseManager;

        public CertificateFinishedEventHandler(IArmService armService, 
            IAwiccRepository awiccRepository, IAwiccDeviceRepository awiccDeviceRepository, IDatabaseManager databaseManager)
        {
            // Null dependencies are rejected when the handler is built.
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _awiccRepository = awiccRepository ?? throw new ArgumentNullException(nameof(awiccRepository));
            _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
            _databaseManager = databaseManager ?? throw new ArgumentNullException(nameof(databaseManager));
        }

        public async Task Handle(CertificateFinishedEvent notification, CancellationToken cancellationToken)
        {
            // Each await resumes on the captured context because of ConfigureAwait(true). A
            // missing certificate or device, or a null CertificateId, makes the call below throw.
            var cert = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
            var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
            
            // The flag pair here is true, false; cancellation passes false, true and suspension
            // passes false, false. The null argument sits in the same place in all three calls.
            await _armService.SaveServiceDocumentQueueWithAlternateIdAsync(cert.CertificateId.Value, await _databaseManager.GetLocation(cancellationToken).ConfigureAwait(true), 
                true, false, cert.CertificateCode, ServiceTools.Awicc, device.DeviceId, null, cert.ServiceProvider);
        }
    }
}
