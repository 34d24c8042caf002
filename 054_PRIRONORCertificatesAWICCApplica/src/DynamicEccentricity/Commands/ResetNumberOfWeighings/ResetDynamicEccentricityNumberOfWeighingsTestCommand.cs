/*
 * Immutable MediatR request carrying the article, lane, conveyor, stage and weighing count to a
 * single handler.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.ResetNumberOfWeighings;

/// <summary>
/// Success yields Unit, and failure yields an IValidationState.
/// </summary>
public record ResetDynamicEccentricityNumberOfWeighingsTestCommand(string ArticleId, int LaneNumber, int ConveyorNumber, string Stage, int NumberOfRepeatedWeighings) : IRequest<Result<Unit, IValidationState>>;
