using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicCalibrations.Commands.DiscardCalibrationResult;

/// <summary>
/// Command used to discard the calibration result.
/// </summary>
/// <param name="State">The state of the calibration in which the result is discarded.</param>
public sealed record DiscardCalibrationResultCommand(
    CertificateProgressStateDto State) : IRequest<Result<Unit, IValidationState>>;
