/*
 * Builds a system's device groups by fetching the available devices once per call and sorting them
 * into response groups by model name. The volumetric listing returns a sensor group and a piston
 * group, and the coulometric listing returns only the sensor group. Errors from the device fetch
 * pass through unchanged because Map runs only on success.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Services
{
    public class SystemDevicesService : ISystemDevicesService, IService
    {
        private readonly IAvailableDevicesService _availableDevicesService;

        public SystemDevicesService(IAvailableDevicesService devicesCache)
        {
            _availableDevicesService = devicesCache ?? throw new ArgumentNullException(nameof(devicesCache));
        }

        public async Task<Result<GetSystemDevicesResponse, IValidationState>> GetVolumetricDevices(CancellationToken cancellationToken)
        {
            return await _availableDevicesService.GetDevices(cancellationToken)
                .Map((devices) =>
                {
                    // Sensors are devices whose model name appears in the DSens list. Devices that
                    // match neither list are left out of both groups, and a model listed in both
                    // would appear in each group.
                    var sDevices = devices.Where(e => TccSecondaryDevices.DSens.Contains(e.ModelName))
                        .Select(e => e.ToResponse())
                        .ToList();
                    var pDevices = devices.Where(e => TccSecondaryDevices.BuretteDrive.Contains(e.ModelName))
                        .Select(e => e.ToResponse())
                        .ToList();
                    return new GetSystemDevicesResponse(
                        new SystemDevicesResponse(sDevices, TitratorDevicesOrder.SensorDevice),
                        new SystemDevicesResponse(pDevices, TitratorDevicesOrder.PistonDevice));
                }).ConfigureAwait(false);
        }

        public async Task<Result<GetSystemDevicesResponse, IValidationState>> GetCoulometricDevices(CancellationToken cancellationToken)
        {
            return await _availableDevicesService.GetDevices(cancellationToken)
                .Map((devices) =>
                {
                    // This uses the same sensor filter as the volumetric listing, but burette
                    // drives are not reported, so the response carries one group. An empty device
                    // list yields an empty group rather than a failure.
                    var response = devices.Where(e => TccSecondaryDevices.DSens.Contains(e.ModelName))
                        .Select(e => e.ToResponse()).ToList();
                        return new GetSystemDevicesResponse(
                            new SystemDevicesResponse(response, TitratorDevicesOrder.SensorDevice));
                }).ConfigureAwait(false);
        }
    }
}
