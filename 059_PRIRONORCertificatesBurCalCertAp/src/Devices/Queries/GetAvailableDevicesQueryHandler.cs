/*
 * Answers the available-devices query by fetching the devices from the available devices service
 * and splitting them into two lists, titrators and burette drives, that hold only serial numbers.
 * A failed fetch passes its validation state through untouched. Only a successful fetch reaches
 * BuildResponse, which runs both filters over the same device sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Services;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand;
using static NorreRo.Common.Domain.Extensions.IEnumerableExtensions;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Queries
{
    /// <summary>
    /// Obtains a list of the available devices.
    /// </summary>
    public class GetAvailableDevicesQueryHandler : IRequestHandler<GetAvailableDevicesQuery,
        Result<AvailableDevicesDto, IValidationState>>
    {
        private readonly IAvailableDevicesService _availableDevicesService;

        public GetAvailableDevicesQueryHandler(IAvailableDevicesService availableDevicesService)
        {
            _availableDevicesService =
                availableDevicesService.ThrowIfNull(nameof(availableDevicesService));
        }

        /// <inheritdoc />
        public async Task<Result<AvailableDevicesDto, IValidationState>> Handle(
            GetAvailableDevicesQuery request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // Map calls BuildResponse only on success, so a failure is returned as it is without
            // building a DTO, and an empty device list yields two empty collections.
            return await _availableDevicesService
                .GetDevices(cancellationToken)
                .Map(BuildResponse)
                .ConfigureAwait(false);
        }

        private static AvailableDevicesDto BuildResponse(IEnumerable<DeviceDto> devices)
        {
            return new AvailableDevicesDto(MapTitrators(devices),
                MapBuretteDrives(devices));
        }

        private static IReadOnlyCollection<AvailableDeviceDto> MapTitrators(
            IEnumerable<DeviceDto> devices)
        {
            // A device is kept when its ModelName is in AvailableDevices.Titrator. A model in
            // neither set is dropped, and a model in both sets would appear in both lists.
            return devices
                .Where(d => AvailableDevices.Titrator.Contains(d.ModelName))
                .Select(d => new AvailableDeviceDto(d.SerialNumber))
                .AsReadOnlyCollection();
        }

        private static IReadOnlyCollection<AvailableDeviceDto> MapBuretteDrives(
            IEnumerable<DeviceDto> devices)
        {
            // Same filter as MapTitrators but against the BuretteDrive set, so devices is
            // enumerated once for each list.
            return devices
                .Where(d => AvailableDevices.BuretteDrive.Contains(d.ModelName))
                .Select(d => new AvailableDeviceDto(d.SerialNumber))
                .AsReadOnlyCollection();
        }
    }
}
