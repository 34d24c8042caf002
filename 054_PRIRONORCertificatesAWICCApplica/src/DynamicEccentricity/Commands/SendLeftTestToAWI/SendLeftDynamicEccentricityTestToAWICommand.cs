/*
 * Defines a MediatR request that names a left-side test by conveyor, lane, article ID and stage.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendLeftTestToAWI
{
    /// <summary>
    /// The reply carries no data on success (Unit) and an IValidationState on failure.
    /// </summary>
    public record SendLeftDynamicEccentricityTestToAWICommand
        (
            int ConveyorNumber,
            int LaneNumber,
            string ArticleId,
            string Stage
        )
        : IRequest<Result<Unit, IValidationState>>;
}
