using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Common.Commands;

/// <summary>
/// Sets the reading that the candidate carries; one command object is filled again for each change.
/// </summary>
public record SetReadingCommand<TCandidate> : IRequest<Result<Unit, IValidationState>>
    where TCandidate : ReadingCandidate, new()
{
    public TCandidate Reading { get; init; } = new TCandidate();
}
