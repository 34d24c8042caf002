using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Common.Commands;

/// <summary>
/// Confirms the reading that the candidate names.
/// </summary>
public record ConfirmReadingCommand<TCandidate> : IRequest<Result<Unit, IValidationState>>
    where TCandidate : ConfirmReadingCandidate, new()
{
    public TCandidate Reading { get; init; } = new TCandidate();
}
