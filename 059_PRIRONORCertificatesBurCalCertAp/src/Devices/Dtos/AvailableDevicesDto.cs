/*
 * Groups titrator and burette drive serial numbers into two separate read-only collections.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos
{
    public record AvailableDevicesDto(
        IReadOnlyCollection<AvailableDeviceDto> Titrators,
        IReadOnlyCollection<AvailableDeviceDto> BuretteDrives);

    /// <summary>
    /// Holds the serial number only as a plain string, unlike DeviceSerialNumber in
    /// SelectedDevicesDto.
    /// </summary>
    public record AvailableDeviceDto(string SerialNumber);
}
