/*
 * Defines a MediatR request that names a right-side test with the same four fields as the
 * left-side command.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SendRightTestToAWI
{
    /// <summary>
    /// Success yields Unit with no payload; failure yields an IValidationState.
    /// </summary>
    public record SendRightDynamicEccentricityTestToAWICommand
    (
        int ConveyorNumber,
        int LaneNumber,
        string ArticleId,
        string Stage
    )
        : IRequest<Result<Unit, IValidationState>>;
}
