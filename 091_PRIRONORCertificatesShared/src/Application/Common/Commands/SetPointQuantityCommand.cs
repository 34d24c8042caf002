using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Common.Commands;

/// <summary>
/// Sets the number of test points that the candidate carries.
/// </summary>
public record SetPointQuantityCommand<TCandidate> : IRequest<Result<Unit, IValidationState>>
    where TCandidate : PointQuantityCandidate, new()
{
    public TCandidate PointQuantity { get; init; } = new TCandidate();
}
