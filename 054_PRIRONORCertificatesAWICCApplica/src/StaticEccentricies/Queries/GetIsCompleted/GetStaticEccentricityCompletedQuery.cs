/*
 * Asks through MediatR whether the static eccentricity step for the test named by the progress
 * state is completed.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetIsCompleted
{
    public record GetStaticEccentricityCompletedQuery(
        StaticTestProgressStateDto State)
        : IRequest<Result<bool, IValidationState>>;
}
