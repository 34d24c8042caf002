/*
 * A MediatR request answered with Unit on success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.ConfirmPrevious;

/// <summary>
/// Unlike ConfirmDynamicEccentricityIndicationCommand, it carries no Value or Reason.
/// </summary>
public record ConfirmPreviousDynamicEccentricityIndicationCommand(
    string Stage,
    string ArticleId,
    int ConveyorNumber,
    int LaneNumber,
    Guid IndicationId
) : IRequest<Result<Unit, IValidationState>>;
