/*
 * MediatR request that sets one indication's decimal value, picked by Guid, within a numbered
 * range, passing the current static test progress state along.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetIndicationValue;

/// <summary>
/// A successful Result carries only Unit, so callers learn nothing beyond success; failure carries
/// an IValidationState.
/// </summary>
public record SetStaticRepeatabilityTestIndicationValueCommand(
    StaticTestProgressStateDto State,
    int RangeId,
    Guid IndicationId,
    decimal Value)
    : IRequest<Result<Unit, IValidationState>>;
