/*
 * Immutable MediatR request that bundles an article, conveyor lane, stage and reason for a single
 * handler to process.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.RestartLeftIndications;

/// <summary>
/// The handler returns Unit on success, otherwise an IValidationState as the error.
/// </summary>
public record RestartLeftDynamicEccentricityCommand(
    string ArticleId,
    int ConveyorNumber,
    int LaneNumber,
    string Stage,
    string Reason) : IRequest<Result<Unit, IValidationState>>;
