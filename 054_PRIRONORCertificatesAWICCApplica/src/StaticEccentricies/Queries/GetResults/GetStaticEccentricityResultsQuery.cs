/*
 * Declares the MediatR request that asks for the static eccentricity test results of the test in
 * the given progress state, answered with a results DTO or a validation state.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetResults
{
    public record GetStaticEccentricityResultsQuery(
        StaticTestProgressStateDto State) :
        IRequest<Result<StaticEccentricityTestResultsDto, IValidationState>>;
}
