/*
 * Checks a memo candidate's internal memo, returning a validation error instead of throwing when
 * it exceeds 500 characters.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.EP.Domain.CustomerData.Specification;
/// <inheritdoc/>
public class InternalMemoSpecification : ISpecification<MemoCandidate>
{
    /// <inheritdoc/>
    public Result<Unit, IValidationState> IsSatisfiedBy(MemoCandidate candidate)
    {
        // Only a null candidate throws; an over-long memo is reported through the result.
        if (candidate is null)
        {
            throw new ArgumentNullException(nameof(candidate));
        }

        // The state starts empty, so the result has errors only from this one memo rule.
        return ValidationStateBuilder.Pure()
            .AppendErrors(candidate.InternalMemo.AutoRequireArgument().NotLongerThan(500, "InernalMemoToLong").Errors);
    }
}
