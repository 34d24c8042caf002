using CSharpFunctionalExtensions;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Commands.CalculateUncertainties;

/// <summary>
/// Uncertainty calculation command.
/// </summary>
public sealed record CalculateUncertaintiesCommand
    : IRequest<Result<Unit, DDD.Core.Domain.Validation.IValidationState>>;
