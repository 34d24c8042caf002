/*
 * Converts device query responses into AvailableDevice view models by copying each response's id,
 * serial number and model, one result per device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.TCC.Screens.SystemScreen.ViewModels;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;

namespace NorreRo.TCC.Screens.SystemScreen.Extensions
{
    public static class DevicesMapExtensions
    {
        public static AvailableDevice ToAvailableDevice(this DeviceResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            return new AvailableDevice(response.Id, response.SerialNumber, response.Model);
        }

        public static IEnumerable<AvailableDevice> ToAvailableDevices(this SystemDevicesResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // Select is lazy, so a null Devices list throws right away, but a null entry only
            // throws from ToAvailableDevice when the sequence is enumerated.
            return response.Devices.Select(ToAvailableDevice);
        }
    }
}
