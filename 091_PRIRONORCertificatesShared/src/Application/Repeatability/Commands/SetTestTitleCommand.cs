/*
 * Abstract MediatR request that sets a test title from a TestTitleCandidate. Because it is
 * abstract, it can only be sent as a derived record that names the concrete candidate type, and it
 * yields Unit or an IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public abstract record SetTestTitleCommand<TCandidate> : IRequest<Result<Unit, IValidationState>>
    where TCandidate : TestTitleCandidate, new()
{
    public TCandidate TestTitle { get; init; }
}
