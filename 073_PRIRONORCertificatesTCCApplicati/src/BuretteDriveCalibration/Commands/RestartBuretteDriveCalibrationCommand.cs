using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands;

/// <summary>
/// Restarts Burette Drive Calibration test
/// </summary>
public sealed record RestartBuretteDriveCalibrationCommand(DeviceTestId TestId, RestartTestReason Reason) :
            IRequest<Result<Unit, IValidationState>>;
