/*
 * MediatR request carrying a stage, lane, conveyor, article and optional standard deviation
 * tolerance, answered with Unit on success or an IValidationState error.
 */
using CSharpFunctionalExtensions;
using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetStandardDeviationTolerance;

public record SetDynamicRepeatabilityStadardDeviationToleranceCommand(
  string Stage,
  int LaneNumber,
  int ConveyorNumber,
  string ArticleId,
  decimal? StandardDeviationTolerance )
  : IRequest<Result<Unit, IValidationState>>;
