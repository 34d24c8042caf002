/*
 * Carries a static test's progress state through MediatR to ask for the indications recorded for
 * that test, answered as summary DTOs or a validation state on failure.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetIndications
{
    public sealed record GetStaticEccentricityIndicationsQuery(
        StaticTestProgressStateDto State) : IRequest<Result<IReadOnlyCollection<StaticEccentricityIndicationSummaryDto>, IValidationState>>;
}
