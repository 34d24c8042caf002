/*
 * MediatR request that sets a decimal value on one indication, answered with Unit on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetIndication;

/// <summary>
/// Like the revert command, it sends the whole progress state with the indication's Guid, and the
/// record does not check Value.
/// </summary>
public record SetStaticEccentricityIndicationValueCommand(
    StaticTestProgressStateDto State,
    Guid IndicationId, 
    decimal Value) : 
    IRequest<Result<Unit, IValidationState>>;
