/*
 * A MediatR request carrying a memo candidate; its handler returns Unit on success or an
 * IValidationState describing what failed.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Commands
{
    public record SetInternalMemoCommand : IRequest<Result<Unit, IValidationState>>
    {
        public MemoCandidate Memo { get; init; }
    }
}
