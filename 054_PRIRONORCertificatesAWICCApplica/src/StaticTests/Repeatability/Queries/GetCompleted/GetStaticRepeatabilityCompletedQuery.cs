/*
 * MediatR query pairing a static test progress state with a range number, answered by a Result of
 * bool or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetCompleted
{
    public record GetStaticRepeatabilityCompletedQuery(
        StaticTestProgressStateDto State,
        int RangeNo
    ) : IRequest<Result<bool, IValidationState>>;
}
