/*
 * A MediatR request that pairs a lane-and-conveyor DTO with a Stage string, and is answered with
 * Unit or an IValidationState.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.CreateCorrectionFactor;
public record CreateCorrectionFactorCommand(CreateCorrectionFactorDto CorrectionFactor, string Stage) : IRequest<Result<Unit, IValidationState>>;
/// <summary>
/// The DTO holds only the two numbers; Stage is carried on the command.
/// </summary>
public record CreateCorrectionFactorDto(int LaneNumber, int ConveyorNumber);
