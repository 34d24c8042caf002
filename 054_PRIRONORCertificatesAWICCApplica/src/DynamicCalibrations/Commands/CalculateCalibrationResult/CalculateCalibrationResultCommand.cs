using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicCalibrations.Commands.CalculateCalibrationResult;

/// <summary>
/// Command used to calculate the calibration result.
/// </summary>
/// <param name="State">State of the calibration for which the result is being calculated</param>
public sealed record CalculateCalibrationResultCommand(
    CertificateProgressStateDto State) : IRequest<Result<Unit, IValidationState>>;
