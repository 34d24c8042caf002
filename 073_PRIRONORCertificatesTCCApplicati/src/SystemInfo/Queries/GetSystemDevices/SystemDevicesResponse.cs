/*
 * Carries a read-only device list together with an integer Limit value.
 */
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;

public record SystemDevicesResponse(IReadOnlyCollection<DeviceResponse> Devices, int Limit);
