#nullable disable
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Application.TestInformation.Queries.GetDeviceInformation;

/// <summary>
/// Collection of devices
/// </summary>
public record DeviceInfoResponses(IReadOnlyCollection<DeviceInfoResponse> BuretteDrives,
                                  IReadOnlyCollection<DeviceInfoResponse> DSenses);
