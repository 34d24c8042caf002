/*
 * MediatR request carrying a reading candidate; its handler returns a nullable RangedNumeric or an
 * IValidationState error, and TCandidate needs a parameterless constructor.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Application.Common.Queries;

public record GetReadingPreviewQuery<TCandidate> : IRequest<Result<RangedNumeric?, IValidationState>> where TCandidate : ReadingCandidate, new()
{
    public TCandidate Reading { get; init; }
}
