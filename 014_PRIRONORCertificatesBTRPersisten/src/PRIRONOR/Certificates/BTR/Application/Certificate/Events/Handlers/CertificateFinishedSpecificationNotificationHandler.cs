/*
 * When a certificate finishes, the specification data of every known weighing device is saved
 * again. Devices are loaded from the device repository. One save per device key then runs
 * concurrently, and each save is wrapped in the retry helper.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Core.Utils;

using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Events.Handlers
{
    public class CertificateFinishedSpecificationNotificationHandler : INotificationHandler<CertificateFinishedEvent>
    {
        private readonly IWeighingDevicesRepository _devicesRepository;
        private readonly ICertificateSpecDataRepository _certificateSpecDataRepository;

        public CertificateFinishedSpecificationNotificationHandler(IWeighingDevicesRepository devicesRepository,
            ICertificateSpecDataRepository certificateSpecDataRepository)
        {
            _devicesRepository = devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));
            _certificateSpecDataRepository = certificateSpecDataRepository ?? throw new ArgumentNullException(nameof(certificateSpecDataRepository));
        }

        /// <summary>
        /// The event's own data is not read. Tap runs the saves only when loading the devices
        /// succeeded, and the returned Result is discarded, so a failed load ends the handler
        /// without saving or throwing. Task.WhenAll waits for every device; any save that still
        /// fails after its retries faults the whole handler.
        /// </summary>
        public async Task Handle(CertificateFinishedEvent notification, CancellationToken cancellationToken)
        {
            await (await _devicesRepository.GetWeighingDevices(cancellationToken).ConfigureAwait(false))
                .Tap(async devices => await Task.WhenAll(devices.Keys.Select(d =>
                        Retry.DoAsync(async () =>
                                await _certificateSpecDataRepository.SaveSpecificationData(d, cancellationToken)
                                    .ConfigureAwait(false), Retry.DefaultRetryInterval, 3)))
                    .ConfigureAwait(false)).ConfigureAwait(false);
        }
    }

}
