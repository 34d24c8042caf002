/*
 * MediatR request answered with a Result holding Unit, which carries no data, on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.RevertIndication;

/// <summary>
/// Sends the caller's progress state together with the Guid of the indication to revert.
/// </summary>
public record RevertStaticEccentricityIndicationCommand(
    StaticTestProgressStateDto State,
    Guid IndicationId) :
    IRequest<Result<Unit, IValidationState>>;
