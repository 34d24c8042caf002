/*
 * Applies a test selection to one system device and, once the device accepts it, writes the
 * changed device to temporary storage. Handle builds a candidate from the command's flags, loads
 * the device by id, lets the device validate and apply the candidate, and only then updates
 * storage. Any failed step ends the chain, and its validation state becomes the result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.TestInformation.Commands
{
    public class SetDeviceSettingsCommandHandler : IRequestHandler<SetDeviceSettingsCommand, Result<Unit, IValidationState>>
    {
        private readonly ISystemDevicesRepository _devicesRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;

        public SetDeviceSettingsCommandHandler(
            ISystemDevicesRepository devicesRepository,
            ITemporaryStorageUpdateService temporaryStorage)
        {
            _devicesRepository = devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));
            _temporaryStorage = temporaryStorage ?? throw new ArgumentNullException(nameof(temporaryStorage));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetDeviceSettingsCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The candidate takes the four flags by position, so their order here must match the
            // constructor's parameters.
            var candidate = new SetTestSelectionCandidate(
                                    request.SkipAsFound,
                                    request.StrokeLength40,
                                    request.StrokeLength65,
                                    request.DigitalPolarizedSensorCalibration);

            // Check runs SetTestSelection and, if it fails, returns that error instead of the
            // device. Tap then awaits the storage update only on success and passes the device on,
            // and AsUnit drops it so the caller sees only Unit.
            return await _devicesRepository.GetAsync(request.DeviceId, cancellationToken)
               .Check(device => device.SetTestSelection(candidate))
               .Tap(device => _temporaryStorage.UpdateStorage(device, cancellationToken))
               .AsUnit()
               .ConfigureAwait(false);
        }
    }
}
