/*
 * MediatR query keyed by conveyor, lane and range number, answered by a Result holding either the
 * record below or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetAWI
{
    public sealed record GetStaticRepeatabilityAWIQuery(
        int ConveyorNumber,
        int LaneNumber,
        int RangeNo
        ) : IRequest<Result<StaticRepeatabilityAWIResult, IValidationState>>;

    public sealed record StaticRepeatabilityAWIResult(bool TestSentToAWI, bool TestResultsCollected);
}
