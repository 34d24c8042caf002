/*
 * Handles the save-system command. It loads the certificate and the system devices, sets the
 * certificate's device location from the request, and writes both the location and the devices
 * into temporary storage. The two loads are awaited one after the other and then merged. A failure
 * in either load, or a rejected location, stops the chain before any storage update.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands
{
    public class SaveSystemCommandHandler : IRequestHandler<SaveSystemCommand, Result<Unit, IValidationState>>
    {
        private readonly ISystemDevicesRepository _devicesRepository;
        private readonly ICertificateRepository _certRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorageService;

        public SaveSystemCommandHandler(
            ISystemDevicesRepository devicesRepository,
            ICertificateRepository certRepository,
            ITemporaryStorageUpdateService temporaryStorageService)
        {
            _devicesRepository = devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));
            _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SaveSystemCommand request, CancellationToken cancellationToken)
        {
            // Only the request needs checking here, because the constructor has already rejected
            // null dependencies.
            request.ThrowIfNull(nameof(request));

            var certificate = await _certRepository.GetAsync(cancellationToken)
                .ConfigureAwait(false);
            var devices = await _devicesRepository.GetAllAsync(cancellationToken)
                .ConfigureAwait(false);

            // Combine succeeds only when both loads succeeded. It pairs the certificate and the
            // devices in a tuple that the later steps share.
            return await certificate
                .Combine(devices,
                    (cert, sys) => 
                        (cert: cert, sys: sys))
                .Check((aggs)
                    => aggs.cert.SetDeviceLocation(request.DeviceLocation.ToCandidate()))
                .Tap(async (aggs) =>
                {
                    // This runs only after SetDeviceLocation has succeeded. The location is read
                    // back from the certificate after that call, so storage receives the location
                    // the aggregate accepted, and it is written before the devices.
                    await _temporaryStorageService.UpdateStorage(aggs.cert.DeviceLocation, cancellationToken)
                        .ConfigureAwait(false);

                    await _temporaryStorageService.UpdateStorage(aggs.sys, cancellationToken)
                        .ConfigureAwait(false);
                })
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
