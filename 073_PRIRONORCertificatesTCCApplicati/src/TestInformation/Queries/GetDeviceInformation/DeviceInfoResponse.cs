using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Application.TestInformation.Queries.GetDeviceInformation;

/// <summary>
/// Device information.
/// </summary>
public record DeviceInfoResponse(DeviceId Id,
                                 string Name,
                                 bool SkipAsFound,
                                 bool StrokeLength40,
                                 bool StrokeLength65,
                                 bool DigitalPolarizedSensorCalibration);
