using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDetails;

/// <summary>
/// SystemDevicesDetailsResponse.
/// </summary>
public record SystemDevicesDetailsResponse(IEnumerable<DeviceId> BuretteDrives, IEnumerable<DeviceId> DSenses);
