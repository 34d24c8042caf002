using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.CompleteTestLoadCalibration;

/// <summary>
/// Command to complete a test load calibration with final results
/// </summary>
public sealed record CompleteTestLoadCalibrationCommand(
    string ArticleId,
    TestLoadCalibrationResultsDto Results) : IRequest<Result<Unit, IValidationState>>;
