using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.AbandonTestLoadCalibration;

/// <summary>
/// Command to abandon a test load calibration
/// </summary>
public record AbandonTestLoadCalibrationTestCommand(string ArticleId) : IRequest<Result<Unit, IValidationState>>;
