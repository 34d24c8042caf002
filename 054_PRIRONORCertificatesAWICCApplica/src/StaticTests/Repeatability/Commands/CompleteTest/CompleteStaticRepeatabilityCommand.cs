/*
 * MediatR request carrying a static test progress state and a range number; its handler answers
 * with Unit on success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.CompleteTest;

public record CompleteStaticRepeatabilityCommand(
    StaticTestProgressStateDto State,
    int RangeNo) : IRequest<Result<Unit, IValidationState>>;
