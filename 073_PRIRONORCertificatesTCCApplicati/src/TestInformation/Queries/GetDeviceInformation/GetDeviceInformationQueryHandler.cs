/*
 * Reports, for every burette drive and sensor in the system, its test selection flags together
 * with a "serial, model" label taken from the volumetric device list. Handle first fetches that
 * list through the service and, only if that succeeds, loads all system devices from the
 * repository; a failure from either is returned unchanged. BuildResult pairs the system's burette
 * drives with the listed burette drives, and its sensors with the listed sensors. BuildResponse
 * then matches each system device to a listed device by id.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Extensions;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Services;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.TestInformation.Queries.GetDeviceInformation
{
    public class GetDeviceInformationQueryHandler : IRequestHandler<GetDeviceInformationQuery, Result<DeviceInfoResponses, IValidationState>>
    {
        private readonly ISystemDevicesService _devicesService;

        private readonly ISystemDevicesRepository _devicesRepository;

        public GetDeviceInformationQueryHandler(
            ISystemDevicesService devicesService,
            ISystemDevicesRepository devicesRepository)
        {
            _devicesService = devicesService ?? throw new ArgumentNullException(nameof(devicesService));
            _devicesRepository = devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));
        }

        public async Task<Result<DeviceInfoResponses, IValidationState>> Handle(GetDeviceInformationQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Bind keeps the service call first, so the repository is not queried when the device
            // list can't be fetched. The fetched list is captured as devices for the Map step.
            return await _devicesService.GetVolumetricDevices(cancellationToken)
                                        .Bind(devices => _devicesRepository.GetAllAsync(cancellationToken)
                                                                        .Map(system =>
                                                                        {
                                                                            return BuildResult(
                                                                                    system.GetBuretteDrives().ToReadOnlyCollection(),
                                                                                    system.GetDSenses().ToReadOnlyCollection(),
                                                                                    devices.BuretteDrives,
                                                                                    devices.Sensors);
                                                                        }))
                                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Produces the two response lists in the order of the system's own collections. Listed
        /// devices that no system device points to are left out.
        /// </summary>
        private static DeviceInfoResponses BuildResult(IReadOnlyCollection<SystemDevice> buretteDrives,
                                                       IReadOnlyCollection<SystemDevice> sensors,
                                                       SystemDevicesResponse allBuretteDrives,
                                                       SystemDevicesResponse allSensors)
        {
            if (buretteDrives == null)
            {
                throw new ArgumentNullException(nameof(buretteDrives));
            }

            if (sensors == null)
            {
                throw new ArgumentNullException(nameof(sensors));
            }

            // The null check on a device list sits in BuildResponse, so it runs once per system
            // device. When a collection is empty, no entry is built and the matching list is never
            // checked.
            return new DeviceInfoResponses(buretteDrives.Select(bd => BuildResponse(bd,
                                                                                    allBuretteDrives.Devices))
                                                        .ToList(),
                                           sensors.Select(ds => BuildResponse(ds,
                                                                              allSensors.Devices))
                                                    .ToList());
        }

        private static DeviceInfoResponse BuildResponse(SystemDevice systemDevice, IReadOnlyCollection<DeviceResponse> devices)
        {
            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            // Matching uses the raw id value. If several listed devices share an id, the first one
            // wins, and no match leaves the label empty.
            var device = devices.FirstOrDefault(d => d.Id == systemDevice.DeviceId.Value);

            var value = string.Empty;

            if (device != null)
            {
                // A device with serial number S1 and model M2 gives the label "S1, M2".
                // Interpolation turns a null part into empty text, so a missing model gives "S1,
                // ".
                value = $"{device.SerialNumber}, {device.Model}";
            }

            // The flags come from the system device's own TestSelection, not from the listed
            // device, so they are reported even when no label was found.
            return new DeviceInfoResponse(systemDevice.DeviceId,
                                          value,
                                          systemDevice.TestSelection.SkipAsFound,
                                          systemDevice.TestSelection.UseStrokeLength40,
                                          systemDevice.TestSelection.UseStrokeLength65,
                                          systemDevice.TestSelection.DigitalPolarizedSensorCalibration);
        }
    }
}
