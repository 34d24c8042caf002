/*
 * Immutable MediatR request with the same five positional fields as its left-side counterpart,
 * sent to a separate handler.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.RestartRightIndications;

/// <summary>
/// Being a record, two commands with equal field values compare equal; the result is Unit or an
/// IValidationState.
/// </summary>
public record RestartRightDynamicEccentricityCommand(
    string ArticleId,
    int ConveyorNumber,
    int LaneNumber,
    string Stage, string Reason) : IRequest<Result<Unit, IValidationState>>;
