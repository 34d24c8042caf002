using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands;

/// <summary>
/// Creates the Burette Drive Calibration context
/// </summary>
public sealed record CreateBuretteDriveCalibrationContextCommand(DeviceTestId TestId) :
            IRequest<Result<Unit, IValidationState>>;
