/*
 * Defines a MediatR request that carries a static test progress state and returns either a static
 * eccentricity DTO or a validation state.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity;

public record GetStaticEccentricityTestQuery(StaticTestProgressStateDto State) : IRequest<Result<StaticEccentricityDto, IValidationState>>;
