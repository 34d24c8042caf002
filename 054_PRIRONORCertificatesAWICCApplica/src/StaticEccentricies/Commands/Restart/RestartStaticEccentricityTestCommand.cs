/*
 * Declares a MediatR request that carries a static test progress state together with an audit
 * reason string.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.Restart;

/// <summary>
/// The handler's result is Unit on success or an IValidationState on failure.
/// </summary>
public record RestartStaticEccentricityTestCommand(StaticTestProgressStateDto TestState, string AuditReason): IRequest<Result<Unit, IValidationState>>;
