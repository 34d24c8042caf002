/*
 * MediatR request whose handler answers with a Result holding either a StaticRepeatabilityDto or
 * an IValidationState, chosen by the progress state and range number.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTest;

/// <summary>
/// Record equality compares State and RangeNo, each using its own Equals.
/// </summary>
public record GetStaticRepeatabilityTestQuery(StaticTestProgressStateDto State, int RangeNo)
    : IRequest<Result<StaticRepeatabilityDto, IValidationState>>;
