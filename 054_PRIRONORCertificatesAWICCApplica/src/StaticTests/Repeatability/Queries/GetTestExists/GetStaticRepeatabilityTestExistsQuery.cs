/*
 * Asks whether a static repeatability test exists for a given stage, conveyor, lane and range, and
 * answers with a bool or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetTestExists
{
    public record GetStaticRepeatabilityTestExistsQuery(
        string Stage,
        int ConveyorNumber,
        int LaneNumber,
        int RangeNo)
        : IRequest<Result<bool, IValidationState>>;
}
