/*
 * Immutable MediatR request carrying stage, article, lane and conveyor values, answered with Unit
 * on success or an IValidationState on failure.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.CreateTest
{
    /// <summary>
    /// Record equality compares all four values, so two commands with the same values are equal.
    /// </summary>
    public record CreateDynamicEccentricityTestCommand(
        string Stage,
        string ArticleId,
        int LaneNumber,
        int ConveyorNumber) : IRequest<Result<Unit, IValidationState>>;
}
