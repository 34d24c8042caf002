/*
 * Handles a cancelled certificate by loading the stored certificate and device and queuing a
 * service document for them through the ARM service, with the location taken from the database
 * manager. The steps match the finished and suspended handlers; only the two flags passed to the
 * queue call differ.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.Certificate
{
    public class CertificateCancelledEventHandler : INotificationHandler<CertificateCanceledEvent>
    {
        private readonly IUoWManager _uoWManager;
        private readonly IArmService _armService;
        private readonly IAwiccRepository _awiccRepository;
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IDatabaseManager _databaseManager;

        public CertificateCancelledEventHandler(IUoWManager uoWManager, IArmService armService, 
            IAwiccRepository awiccRepository, IAwiccDeviceRepository awiccDeviceRepository, IDatabaseManager databaseManager)
        {
            // Every dependency is required, so a null one fails when the handler is built rather
            // than when an event arrives.
            _uoWManager = uoWManager ?? throw new ArgumentNullException(nameof(uoWManager));
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _awiccRepository = awiccRepository ?? throw new ArgumentNullException(nameof(awiccRepository));
            _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
            _databaseManager = databaseManager ?? throw new ArgumentNullException(nameof(databaseManager));
        }

        public async Task Handle(CertificateCanceledEvent notification, CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes each step on the captured context. Both lookups must
            // return a record: a null certificate or device, or a certificate with no
            // CertificateId, makes the call below throw.
            var cert = await _awiccRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
            var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
            
            // Arguments are evaluated left to right, so CertificateId.Value is read before the
            // location is awaited. The two booleans here are false, true; the finished handler
            // passes true, false and the suspended handler passes false, false.
            await _armService.SaveServiceDocumentQueueWithAlternateIdAsync(cert.CertificateId.Value, await _databaseManager.GetLocation(cancellationToken).ConfigureAwait(true), 
                false, true, cert.CertificateCode, ServiceTools.Awicc, device.DeviceId, null, cert.ServiceProvider);
        }
    }
}
