using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Common.Commands;

/// <summary>
/// Finishes the test that the candidate names; the handler of the closed type does the work.
/// </summary>
public record FinishTestCommand<TCandidate> : IRequest<Result<Unit, IValidationState>>
    where TCandidate : FinishTestCandidate, new()
{
    public TCandidate Test { get; init; } = new TCandidate();
}
