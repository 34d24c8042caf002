/*
 * Merges the sensor and burette-drive device lists of a system-devices response into one sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;

namespace PRIRONOR.Certificates.TCC.Application.Extensions
{
    public static class DeviceResponseExtensions
    {
        /// <summary>
        /// The LINQ Union removes duplicates using the element type's equality and keeps the first
        /// occurrence. A null response throws ArgumentNullException.
        /// </summary>
        public static IEnumerable<DeviceResponse> Union(this GetSystemDevicesResponse response)
            => response != null 
                ? response.Sensors.Devices.Union(response.BuretteDrives.Devices) 
                : throw new ArgumentNullException(nameof(response));
    }
}
