using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.TestInformation.Commands;

/// <summary>
/// Command to set device settings
/// </summary>
/// <param name="DeviceId">Device id</param>
public record SetDeviceSettingsCommand(long DeviceId,
                                       bool SkipAsFound,
                                       bool StrokeLength40,
                                       bool StrokeLength65,
                                       bool DigitalPolarizedSensorCalibration) : IRequest<Result<Unit, IValidationState>>;
