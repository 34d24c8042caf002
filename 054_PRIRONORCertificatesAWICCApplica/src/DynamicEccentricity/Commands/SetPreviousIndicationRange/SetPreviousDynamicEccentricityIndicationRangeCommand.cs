using CSharpFunctionalExtensions;

using MediatR;


using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetPreviousIndicationRange
{
    /// <summary>
    /// The <see cref="SetPreviousDynamicEccentricityIndicationRangeCommand" />
    /// is a command to get us to the handler, which will take you to the previous indication range.
    /// it takes in a current stage and the indication to go back to.
    /// </summary>
    public record SetPreviousDynamicEccentricityIndicationRangeCommand(
        string Stage,
        string ArticleId,
        int ConveyorNumber,
        int LaneNumber,
        Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;

}
