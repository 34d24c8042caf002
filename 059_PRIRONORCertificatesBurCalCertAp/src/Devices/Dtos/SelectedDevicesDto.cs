/*
 * Holds titrator and burette drive serial numbers as two read-only collections of
 * DeviceSerialNumber value objects rather than plain strings.
 */
using System.Collections.Generic;

using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos
{
    public record SelectedDevicesDto(
        IReadOnlyCollection<DeviceSerialNumber> Titrators,
        IReadOnlyCollection<DeviceSerialNumber> BuretteDrives);
}
