/*
 * A MediatR request that carries a static test's progress state and a range number for a
 * repeatability run.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability;

using CSharpFunctionalExtensions;
using Common.Dto;
using DDD.Core.Domain.Validation;
using MediatR;

/// <summary>
/// The result carries nothing on success, and an IValidationState on failure.
/// </summary>
public sealed record PerformStaticRepeatabilityCommand(StaticTestProgressStateDto State, 
                                                       int RangeNo) : IRequest<Result<Unit, IValidationState>>;
