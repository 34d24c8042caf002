/*
 * A MediatR request whose handler replies with a Result: Unit on success, or an IValidationState
 * on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.ConfirmIndication;

/// <summary>
/// Reason defaults to null, so callers may leave it out.
/// </summary>
public record ConfirmDynamicEccentricityIndicationCommand(
    string Stage,
    string ArticleId,
    int ConveyorNumber,
    int LaneNumber,
    Guid IndicationId,
    decimal Value,
    string? Reason = null
) : IRequest<Result<Unit, IValidationState>>;
