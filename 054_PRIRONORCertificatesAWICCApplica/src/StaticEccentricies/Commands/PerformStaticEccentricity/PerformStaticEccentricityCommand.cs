/*
 * Declares a MediatR request that carries a static test progress state to whichever handler
 * processes it.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.PerformStaticEccentricity;

/// <summary>
/// Success yields Unit, and failure yields an IValidationState.
/// </summary>
public sealed record PerformStaticEccentricityCommand(StaticTestProgressStateDto State): IRequest<Result<Unit, IValidationState>>;
