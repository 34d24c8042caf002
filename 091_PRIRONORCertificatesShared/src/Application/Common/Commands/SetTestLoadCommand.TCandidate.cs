using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Common.Commands;

/// <summary>
/// Sets the test load that the candidate carries.
/// </summary>
public record SetTestLoadCommand<TCandidate> : IRequest<Result<Unit, IValidationState>>
    where TCandidate : LoadCandidate, new()
{
    public TCandidate TestLoad { get; init; } = new TCandidate();
}
