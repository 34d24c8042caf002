/*
 * A MediatR request that names a lane and conveyor; its handler returns Unit or a validation
 * state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateGlobalCorrectionFactorAsFound;

public record UpdateGlobalCorrectionFactorAsFoundCommand(
	int LaneNumber,
	int ConveyorNumber,
	decimal? GlobalCorrectionFactor
) : IRequest<Result<Unit, IValidationState>>;
