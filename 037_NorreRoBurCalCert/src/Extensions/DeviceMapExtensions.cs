/*
 * Maps device DTOs from the application layer to the AvailableDevice detail model, keeping only
 * the serial number.
 */
using NorreRo.BurCalCert.Screens.Device.ViewModels.Details;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.BurCalCert.Extensions
{
    public static class DeviceMapExtensions
    {
        public static AvailableDevice ToAvailableDevice(this AvailableDeviceDto dto)
        {
            dto.ThrowIfNull(nameof(dto));

            return new AvailableDevice(dto.SerialNumber);
        }

        public static IEnumerable<AvailableDevice> ToAvailableDevices(this IEnumerable<AvailableDeviceDto> dtos)
        {
            dtos.ThrowIfNull(nameof(dtos));

            // Select is deferred, so ToAvailableDevice and its check on each element run only when
            // the result is enumerated, not at this call.
            return dtos.Select(ToAvailableDevice);
        }
    }
}
