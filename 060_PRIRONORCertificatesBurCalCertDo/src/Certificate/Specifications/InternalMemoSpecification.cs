/*
 * Caps a customer's internal memo at 500 characters and reports a longer memo under the given
 * error key.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Specifications;

public class InternalMemoSpecification : ISpecification<MemoCandidate>
{
    /// <inheritdoc />
    public Result<Unit, IValidationState> IsSatisfiedBy(MemoCandidate candidate)
    {
        // A null candidate throws here; only the memo text itself produces validation errors.
        if (candidate == null) throw new ArgumentNullException(nameof(candidate));

        return ValidationStateBuilder.Pure()
            .AppendErrors(candidate.InternalMemo.AutoRequireArgument().NotLongerThan(500, "InernalMemoToLong").Errors);
    }
}
