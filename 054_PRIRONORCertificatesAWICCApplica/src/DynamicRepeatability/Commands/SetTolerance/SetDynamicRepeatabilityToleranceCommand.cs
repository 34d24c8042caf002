/*
 * An immutable MediatR request carrying the stage, lane, conveyor, article and test setup
 * candidate needed to set a dynamic repeatability tolerance.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetTolerance;

/// <summary>
/// The response is a Result holding Unit on success or an IValidationState on failure.
/// </summary>
public record SetDynamicRepeatabilityToleranceCommand(
    string Stage,
    int LaneNumber,
    int ConveyorNumber,
    string ArticleId,
    DynamicRepeatabilityTestSetupCandidate TestCandidate) :
    IRequest<Result<Unit, IValidationState>>;
